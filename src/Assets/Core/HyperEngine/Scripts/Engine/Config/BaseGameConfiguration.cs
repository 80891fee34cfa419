using System;

namespace Assets.Core.HyperEngine.Scripts.Engine.Config
{
    /// <summary>
    /// Serialized inline in HyperEngineConfig.
    /// </summary>
    [Serializable]
    public class BaseGameConfiguration
    {
    }
}
