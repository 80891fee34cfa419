/*
 * Serializable record for one collectible entry listed in BallsData: an ID, integer settings,
 * sprite references and a model prefab, all set in the inspector.
 */
using System;
using UnityEngine;

namespace Assets.Core.HyperEngine.Scripts.Collection.Data
{
    [Serializable]
    public class CollectibleBallData
    {
        public string ID;
        public int Requirement;
        public int RarityWeight;
        public int WorldIndex;
        public Sprite CharacterThumbnail;
        public Sprite CollectibleThumbnail;
        public Sprite WorldThumbnailAvailable;
        public Sprite WorldThumbnailUnavailable;
        public GameObject ModelPrefab;
    }
}
