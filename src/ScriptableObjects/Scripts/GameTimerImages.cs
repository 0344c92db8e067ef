/*
 * Asset mapping each round part to a timer sprite chosen in the editor.
 */
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.ScriptableObjects.Scripts
{
    public class GameTimerImages : ScriptableObject
    {
        public Sprite StartSprite;
        public Sprite MiddleSprite;
        public Sprite FinishSprite;

        public Sprite GetSprite(RoundPart part)
        {
            switch (part)
            {
                case RoundPart.Middle:
                    return MiddleSprite;

                case RoundPart.Start:
                    return StartSprite;
            }
            // Finish and any other value end up here, unlike GameTimerColors, which falls back to
            // white.
            return FinishSprite;
        }
    }
}
