/*
 * Shows a failed daily quest card: SetData always applies the blue background and copies the quest
 * title, and shows no reward or crowns.
 */
using Assets.ScriptableObjects.Scripts;
using Assets.Scripts.Quests.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.View
{
    public class DailyQuestFailView : MonoBehaviour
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
