/*
 * Records this object's position at Start in a static map keyed by mark type, which
 * MovingObjectView reads as its flight target.
 */
using System.Collections.Generic;
using Assets.Scripts.Quests.Model;
using UnityEngine;

namespace Assets.Scripts.Quests.View
{
    public class MovingTargetMark : MonoBehaviour
    {
        [SerializeField] private TargetMarkType markType;
        
        public static Dictionary<TargetMarkType, Vector2> markMaper = new();
        
        private void Start()
        {
            // Only the first mark of a type to start is kept; later marks, and later moves of that
            // mark, never update the entry.
            if (!markMaper.ContainsKey(markType))
            {
                markMaper.Add(markType, transform.position);
            }
        }
    }
}
