/*
 * Serializable per-rank podium visuals: panel, crown and place sprites plus a score material.
 */
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
    [System.Serializable]
    public struct PodiumViewData
    {
        public GameResultRank Rank;
        public Sprite Panel;
        public Sprite Crown;
        public Sprite Place;
        public Material ScoreMaterial;
    }
}
