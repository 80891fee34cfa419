/*
 * Asset holding the serialized list of collectible ball entries. Balls wraps that list in a
 * ReadOnlyCollection on first access and caches the wrapper, which stays a live view of the same
 * list rather than a copy.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Collection.Data
{
    [CreateAssetMenu(menuName = "New balls data")]
    public class BallsData : ScriptableObject
    {
        [SerializeField]
        private List<CollectibleBallData> _ballsData;
        private IReadOnlyCollection<CollectibleBallData> _readOnlyBallsData;

        public IReadOnlyCollection<CollectibleBallData> Balls
        {
            get
            {
                if (_readOnlyBallsData == null)
                {
                    _readOnlyBallsData = new ReadOnlyCollection<CollectibleBallData>(_ballsData);
                }
                return _readOnlyBallsData;
            }
        }
    }
}
