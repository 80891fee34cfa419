/*
 * Asset that carries a game configuration reference and a remote configuration URL, both set in
 * the inspector and exposed read-only. FullPath joins the Resources folder with Filename, giving
 * Resources/Hyper Engine Config.
 */
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using UnityEngine;

[CreateAssetMenu(fileName = "New hyper engine configuration",
    menuName = "Hyper Engine/Hyper Engine configuration file", order = 0)]

public class HyperEngineConfig : ScriptableObject
{
    public const string Filename = "Hyper Engine Config";
    public const string FullPath = "Resources/" + Filename;

    [SerializeField]
    private BaseGameConfiguration _configuration;
    [SerializeField]
    private string _remoteConfigUrl;

    public string RemoteConfigUrl
    {
        get
        {
            return _remoteConfigUrl;
        }
    }

    public BaseGameConfiguration Configuration
    {
        get
        {
            return _configuration;
        }
    }
}
