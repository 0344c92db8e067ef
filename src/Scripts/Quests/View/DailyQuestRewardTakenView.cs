/*
 * Shows a daily quest card whose reward has been taken. It always uses the blue background and
 * shows only the quest title, leaving out crowns, progress and reward.
 */
using Assets.Scripts.Quests.Model;
using Assets.ScriptableObjects.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.View
{
    public class DailyQuestRewardTakenView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _titleText;
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private DailyQuestCardBackgrounds _backgrounds;

        public void SetData(DailyQuestModel data)
        {
            _backgroundImage.sprite = _backgrounds.BlueBackgroundSprite;
            _titleText.text = data.QuestTitle;
        }
    }
}
