/*
 * Fills one in-progress daily quest card from a DailyQuestModel. SetData stores the model and then
 * refreshes the title, the background with its crown badge, the progress bar with its counter, and
 * the reward amount and icon. Each helper reads the stored _data, so they only work after SetData
 * has set it. Later changes to the model are not shown until SetData is called again.
 */
using Assets.Scripts.Quests.Model;
using Assets.Scripts.UI.Utils;
using Assets.ScriptableObjects.Scripts;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.View
{
    public class DailyQuestInProgressView : MonoBehaviour
    {
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private DailyQuestCardBackgrounds _backgrounds;
        [SerializeField] private GameObject _crownReward_3;
        [SerializeField] private GameObject _crownReward_1;
        [SerializeField] private TextMeshProUGUI _titleText;
        [SerializeField] private Slider _progressBar;
        [SerializeField] private TextMeshProUGUI _progressStatusText;
        [SerializeField] private RectTransform _rewardTrans;
        [SerializeField] private Image _rewardImage;
        [SerializeField] private DailyQuestCardRewards _rewards;
        [SerializeField] private TextMeshProUGUI _rewardAmountText;
        [SerializeField] private RectTransform _rewardAmountRectTrans;
        private DailyQuestModel _data;
        
        private void UpdateTitle()
        {
            _titleText.text = _data.QuestTitle;
        }

        /// <summary>
        /// CrownAmount is compared with the int values of DailyQuestCardCrownAmount. Any other
        /// value matches no case, so a reused card keeps its previous sprite and badge state.
        /// </summary>
        private void UpdateBackground()
        {
            switch (_data.CrownAmount)
            {
                case (int) DailyQuestCardCrownAmount.Base:
                    _backgroundImage.sprite = _backgrounds.PurpleBackgroundSprite;
                    _crownReward_3.SetActive(false);
                    _crownReward_1.SetActive(false);
                    break;
                
                case (int) DailyQuestCardCrownAmount.One:
                    _backgroundImage.sprite = _backgrounds.SilverBackgroundSprite;
                    _crownReward_3.SetActive(false);
                    _crownReward_1.SetActive(true);
                    break;
                
                case (int) DailyQuestCardCrownAmount.Three:
                    _backgroundImage.sprite = _backgrounds.GoldBackgroundSprite;
                    _crownReward_3.SetActive(true);
                    _crownReward_1.SetActive(false);
                    break;
            }
        }

        private void UpdateProgressBar()
        {
            // No progress still shows a 0.05 sliver instead of an empty bar. The counter reads
            // like "3 / 10".
            _progressBar.value = _data.CurrentAmount == 0f ? 0.05f : _data.CurrentAmount / _data.GoalAmount;
            _progressStatusText.text = string.Format("{0} / {1}", _data.CurrentAmount, _data.GoalAmount);
        }
        
        private void UpdateReward()
        {
            _rewardAmountText.text = NumberFormatter.Delimited.Format(_data.RewardAmount);
            // The amount box takes the text's preferred width, so it must follow the text
            // assignment above. The alignment call then works from the updated size.
            _rewardAmountRectTrans.sizeDelta = new Vector2(_rewardAmountText.preferredWidth, _rewardAmountRectTrans.sizeDelta.y);
            AlignmentUtil.AlignRectTrans(_rewardTrans, _rewardAmountRectTrans);
            // An unmatched reward type leaves the previous icon in place.
            switch (_data.RewardType)
            {
                case DailyQuestRewardType.Diamond:
                    _rewardImage.sprite = _rewards.DiamondRewardSprite;
                    break;
                
                case DailyQuestRewardType.Gold:
                    _rewardImage.sprite = _rewards.GoldRewardSprite;
                    break;
                
                case DailyQuestRewardType.Exp:
                    _rewardImage.sprite = _rewards.ExpRewardSprite;
                    break;
            }
        }
        
        public void SetData(DailyQuestModel data)
        {
            _data = data;
            UpdateTitle();
            UpdateBackground();
            UpdateProgressBar();
            UpdateReward();
        }
    }
}
