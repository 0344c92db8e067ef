/*
 * Fills a daily quest completion card from a DailyQuestModel and animates its rewards flying off
 * the card. SetData stores the model and then refreshes the title, the background tier and the
 * reward display. MoveBaseReward uses the icon that UpdateReward set, and MoveCrownReward reads
 * the stored model, so both depend on SetData having run first. The take-reward button raises
 * TakingReward only while the component is enabled, because the listener is added in OnEnable and
 * removed in OnDisable. Each fly-out is a copy of one of the card's own icon objects, so the card
 * itself is left as it was.
 */
using System;
using Assets.ScriptableObjects.Scripts;
using Assets.Scripts.Quests.Model;
using Assets.Scripts.UI.Utils;
using static Assets.Scripts.UI.Utils.NumberFormatter;
using Assets.Scripts.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.View
{
    public class DailyQuestCompleteView : MonoBehaviour
    {
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private DailyQuestCardBackgrounds _backgrounds;
        [SerializeField] private GameObject _crownReward_3;
        [SerializeField] private GameObject _crownReward_1;
        [SerializeField] private TextMeshProUGUI _titleText;
        [SerializeField] private RectTransform _rewardTrans;
        [SerializeField] private Image _rewardImage;
        [SerializeField] private DailyQuestCardRewards _rewards;
        [SerializeField] private TextMeshProUGUI _rewardAmountText;
        [SerializeField] private RectTransform _rewardAmountRectTrans;
        [SerializeField] private Button _takeRewardButton;

        /// <summary>
        /// Starts as an empty delegate, so TakeRewardHandler can invoke it without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public event Action TakingReward = () => { };

        private DailyQuestModel _data;

        /// <summary>
        /// Flight times passed to MovingObjectView.MoveAndDestroy: the base reward icon gets 4 and
        /// either crown gets 2.
        /// </summary>
        private const float BASE_REWARD_TIME_FLY = 4f;
        private const float CROWN_REWARD_TIME_FLY = 2f;

        private void OnEnable()
        {
            _takeRewardButton.onClick.AddListener(TakeRewardHandler);
        }

        private void OnDisable()
        {
            _takeRewardButton.onClick.RemoveListener(TakeRewardHandler);
        }

        private void TakeRewardHandler()
        {
            TakingReward();
        }

        private void UpdateTitle()
        {
            _titleText.text = _data.QuestTitle;
        }

        private void UpdateBackground()
        {
            // CrownAmount is an int compared against the enum values cast to int. A value matching
            // none of the three cases leaves the sprite and both crown objects as a previous
            // SetData left them.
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

        private void UpdateReward()
        {
            _rewardAmountText.text = Delimited.Format(_data.RewardAmount);

            // The amount label is resized to the text's preferred width while keeping its height,
            // so a longer formatted amount makes the label wider.
            _rewardAmountRectTrans.sizeDelta = new Vector2(_rewardAmountText.preferredWidth,
                _rewardAmountRectTrans.sizeDelta.y);

            // Alignment runs after the resize; in the other order it would use the label's
            // previous width.
            AlignmentUtil.AlignRectTrans(_rewardTrans, _rewardAmountRectTrans);

            // A reward type not listed here keeps whatever sprite the image already had.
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

        public void MoveBaseReward(Transform parent, TargetMarkType markType)
        {
            // The copy is created with worldPositionStays true, so it keeps the icon's on-screen
            // position while being reparented. SetAsLastSibling puts it last among the parent's
            // children, which draws it above them.
            var rewardIcon = Instantiate(_rewardImage.gameObject, parent, true);
            rewardIcon.transform.SetAsLastSibling();

            var movingObjView = rewardIcon.AddComponent<MovingObjectView>();
            movingObjView.MoveAndDestroy(markType, BASE_REWARD_TIME_FLY);
        }

        public void MoveCrownReward(Transform parent, TargetMarkType markType)
        {
            // Only the One and Three tiers spawn a copy; Base spawns nothing. The object copied is
            // the crown that UpdateBackground made active for the same tier.
            switch (_data.CrownAmount)
            {
                case (int) DailyQuestCardCrownAmount.One:
                    var crown1 = Instantiate(_crownReward_1, parent, true);
                    crown1.transform.SetAsLastSibling();

                    var movingCrown1 = crown1.AddComponent<MovingObjectView>();
                    movingCrown1.MoveAndDestroy(markType, CROWN_REWARD_TIME_FLY);
                    break;
                case (int) DailyQuestCardCrownAmount.Three:
                    var crown3 = Instantiate(_crownReward_3, parent, true);
                    crown3.transform.SetAsLastSibling();

                    var movingCrown3 = crown3.AddComponent<MovingObjectView>();
                    movingCrown3.MoveAndDestroy(markType, CROWN_REWARD_TIME_FLY);
                    break;
            }
        }

        /// <summary>
        /// Must be called before either Move method. MoveCrownReward dereferences _data, so calling
        /// it with no data set throws a NullReferenceException.
        /// </summary>
        public void SetData(DailyQuestModel data)
        {
            _data = data;

            UpdateTitle();
            UpdateBackground();
            UpdateReward();
        }
    }
}
