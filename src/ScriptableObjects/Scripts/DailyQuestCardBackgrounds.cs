/*
 * Asset holding four background sprites for quest cards, set in the editor; it has no behaviour.
 */
using UnityEngine;
using Zenject;

namespace Assets.ScriptableObjects.Scripts
{
    public class DailyQuestCardBackgrounds : ScriptableObject
    {
        public Sprite GoldBackgroundSprite;
        public Sprite SilverBackgroundSprite;
        public Sprite PurpleBackgroundSprite;
        public Sprite BlueBackgroundSprite;
    }
}
