/*
 * Asset holding three reward sprites, for diamonds, gold and experience, set in the editor.
 */
using Assets.Scripts.Domain;
using UnityEngine;
using Zenject;

namespace Assets.ScriptableObjects.Scripts
{
    public class DailyQuestCardRewards : ScriptableObject
    {
        public Sprite DiamondRewardSprite;
        public Sprite GoldRewardSprite;
        public Sprite ExpRewardSprite;
    }
}
