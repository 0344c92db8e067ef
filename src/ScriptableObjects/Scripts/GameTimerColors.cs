/*
 * Asset mapping each round part to a timer colour chosen in the editor.
 */
using Assets.Scripts.Domain;
using UnityEngine;
using Zenject;

namespace Assets.ScriptableObjects.Scripts
{
    public class GameTimerColors : ScriptableObject
    {
        public Color StartColor;
        public Color MiddleColor;
        public Color FinishColor;

        public Color GetColor(RoundPart part)
        {
            switch (part)
            {
                case RoundPart.Finish:
                    return FinishColor;
                case RoundPart.Middle:
                    return MiddleColor;
                case RoundPart.Start:
                    return StartColor;
            }
            // Reached only for a round part other than Start, Middle or Finish, which then shows
            // white.
            return Color.white;
        }
    }
}
