/*
 * Looks up podium view data by rank, returning the first entry with that rank, or default when
 * none matches.
 */
using System.Linq;
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.Scenes.Results
{
    public class PodiumViewBuilder : MonoBehaviour
    {
        [SerializeField]
        private PodiumViewData[] _data;

        public PodiumViewData GetViewData(GameResultRank rank) =>
            _data.FirstOrDefault(d => d.Rank == rank);
    }
}
