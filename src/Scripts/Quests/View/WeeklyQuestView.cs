/*
 * Fills the weekly quest panel from a WeeklyQuestModel: title, formatted counter, animated
 * progress bar, one reward icon and a styled amount. SetData stores the model that ShowProgress
 * reads, so ShowProgress can be called again later to replay the bar animation. OnDisable resets
 * the bar and counter to placeholders, so the next time the panel is shown it animates up from the
 * low value.
 */
using Assets.Scripts.Quests.Model;
using Assets.Scripts.UI.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.View
{
    public class WeeklyQuestView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _describeText;
        [SerializeField] private Slider _progressBar;
        [SerializeField] private TextMeshProUGUI _progressStatusText;
        [SerializeField] private GameObject _diamondReward;
        [SerializeField] private GameObject _goldReward;
        [SerializeField] private GameObject _scReward_1;
        [SerializeField] private GameObject _scReward_2;
        [SerializeField] private GameObject _scReward_3;
        [SerializeField] private GameObject _scReward_4;
        [SerializeField] private TextMeshProUGUI _rewardAmountText;
        [SerializeField] private TMP_ColorGradient _diamondRewardGradient;
        [SerializeField] private TMP_ColorGradient _goldRewardGradient;
        [SerializeField] private TMP_ColorGradient _scRewardGradient;
        private WeeklyQuestModel _currentData;
        
        private void OnDisable()
        {
            // 0.02 matches the empty-progress sliver that ShowProgress uses.
            _progressBar.value = 0.02f;
            _progressStatusText.text = "-- / --";
        }
        
        public void ShowProgress()
        {
            // Dividing as float keeps the ratio fractional, so 3 of 10 gives 0.3. No progress
            // shows a 0.02 sliver.
            var progress = _currentData.CurrentAmount == 0 ? 0.02f : (float)_currentData.CurrentAmount / _currentData.GoalAmount;
            AnimValueUtil.ChangeSliderValue(this, _progressBar, progress, 1f);
        }

        public void SetData(WeeklyQuestModel data)
        {
            _currentData = data;
            _describeText.text = data.QuestTitle;
            _progressStatusText.text = string.Format("{0} / {1}", NumberFormatter.Simple.Format(data.CurrentAmount), NumberFormatter.Simple.Format(data.GoalAmount));
            ShowProgress();
            // Each icon is active only for its own type, so data from an earlier quest never
            // leaves a second icon showing. An unknown type shows no icon at all.
            _diamondReward.SetActive(data.RewardType == WeeklyQuestRewardType.Diamond);
            _goldReward.SetActive(data.RewardType == WeeklyQuestRewardType.Gold);
            _scReward_1.SetActive(data.RewardType == WeeklyQuestRewardType.ExtraTime);
            _scReward_2.SetActive(data.RewardType == WeeklyQuestRewardType.Spy);
            _scReward_3.SetActive(data.RewardType == WeeklyQuestRewardType.Hint);
            _scReward_4.SetActive(data.RewardType == WeeklyQuestRewardType.ExtraLetter);
            // Currencies show the plain delimited amount in their own gradient. The four other
            // rewards are prefixed with "x", as in "x3", and share one gradient. Any other type
            // leaves the previous amount text unchanged.
            switch (data.RewardType)
            {
                case WeeklyQuestRewardType.Diamond:
                    _rewardAmountText.text = NumberFormatter.Delimited.Format(data.RewardAmount);
                    _rewardAmountText.colorGradientPreset = _diamondRewardGradient;
                    break;
                
                case WeeklyQuestRewardType.Gold:
                    _rewardAmountText.text = NumberFormatter.Delimited.Format(data.RewardAmount);
                    _rewardAmountText.colorGradientPreset = _goldRewardGradient;
                    break;
                
                case WeeklyQuestRewardType.ExtraTime:
                case WeeklyQuestRewardType.Spy:
                case WeeklyQuestRewardType.Hint:
                case WeeklyQuestRewardType.ExtraLetter:
                    _rewardAmountText.text = "x" + NumberFormatter.Delimited.Format(data.RewardAmount);
                    _rewardAmountText.colorGradientPreset = _scRewardGradient;
                    break;
            }
        }
    }
}
