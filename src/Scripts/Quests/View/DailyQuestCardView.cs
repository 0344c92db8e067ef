using System;
using Assets.Scripts.Quests.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Quests.View
{
    /// <summary>
    /// One daily quest card: shows the state view matching the quest's status, offers the change
    /// button while the quest is in progress and changeable, and passes the take-reward and change
    /// presses on.
    /// </summary>
    public class DailyQuestCardView : MonoBehaviour
    {
        [SerializeField] private DailyQuestInProgressView _inProgressView;
        [SerializeField] private DailyQuestCompleteView _completeView;
        [SerializeField] private DailyQuestRewardTakenView _rewardTakenView;
        [SerializeField] private DailyQuestFailView _failView;
        [SerializeField] private DailyQuestCardAnimView _animView;
        [SerializeField] private Button _changeButton;

        public event Action<DailyQuestCardView> ChangeRequested = delegate { };
        public event Action<DailyQuestCardView> RewardRequested = delegate { };

        public DailyQuestModel Data { get; private set; }

        /// <summary>
        /// The quest's status as shown; it becomes RewardTaken once the reward is taken here.
        /// </summary>
        public DailyQuestStatusType Status { get; private set; }

        /// <summary>
        /// Set while a take-reward request for this card is on its way; cleared by new data.
        /// </summary>
        public bool IsRewardRequested { get; set; }

        public DailyQuestCompleteView CompleteView
        {
            get { return _completeView; }
        }

        private void OnEnable()
        {
            _changeButton.onClick.AddListener(OnChangeClicked);
            _completeView.TakingReward += OnTakingReward;
        }

        private void OnDisable()
        {
            _changeButton.onClick.RemoveListener(OnChangeClicked);
            _completeView.TakingReward -= OnTakingReward;
        }

        public void SetData(DailyQuestModel data)
        {
            Data = data;
            Status = data.Status;
            IsRewardRequested = false;
            UpdateViews();
        }

        /// <summary>
        /// A replacement quest plays the card's change animation.
        /// </summary>
        public void ChangeData(DailyQuestModel data)
        {
            SetData(data);
            _animView.StartChangeCard();
        }

        public void MarkRewardTaken()
        {
            Status = DailyQuestStatusType.RewardTaken;
            UpdateViews();
        }

        private void UpdateViews()
        {
            _inProgressView.gameObject.SetActive(Status == DailyQuestStatusType.InProgress);
            _completeView.gameObject.SetActive(Status == DailyQuestStatusType.Complete);
            _rewardTakenView.gameObject.SetActive(Status == DailyQuestStatusType.RewardTaken);
            _failView.gameObject.SetActive(Status == DailyQuestStatusType.Fail);
            _changeButton.gameObject.SetActive(Status == DailyQuestStatusType.InProgress && Data.Changeable);

            switch (Status)
            {
                case DailyQuestStatusType.InProgress:
                    _inProgressView.SetData(Data);
                    break;
                case DailyQuestStatusType.Complete:
                    _completeView.SetData(Data);
                    break;
                case DailyQuestStatusType.RewardTaken:
                    _rewardTakenView.SetData(Data);
                    break;
                case DailyQuestStatusType.Fail:
                    _failView.SetData(Data);
                    break;
            }
        }

        private void OnChangeClicked()
        {
            ChangeRequested(this);
        }

        private void OnTakingReward()
        {
            RewardRequested(this);
        }
    }
}
