/*
 * Drives the quests screen. Opening it registers for the back button, shows the screen and asks
 * the provider for quests; the QuestsReceived reply then fills the cards, the weekly view and both
 * timers. Card presses arrive as ChangeRequested and RewardRequested, each checked against the
 * card's status, then answered by a provider post. Each post's callback touches the card only if
 * it still shows the same quest. A share only sets a flag, and the next quests load approves any
 * matching share quest. _weeklyQuest is replaced by each load and each reward reply, and the help
 * dialog reads it.
 */
using System;
using System.Globalization;
using Assets.Scripts.BackButton;
using Assets.Scripts.Network;
using Assets.Scripts.Quests.Model;
using Assets.Scripts.Quests.Provider;
using Assets.Scripts.Quests.View;
using Assets.Scripts.Services;
using Assets.Scripts.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Quests.Controller
{
    /// <summary>
    /// The quests screen, opened from its lobby button: loads the daily and weekly quests, shows
    /// each daily card in its state with the weekly progress and both timers, takes a completed
    /// quest's reward once, changes a changeable quest, and shows the quest help.
    /// </summary>
    public class QuestsController : MonoBehaviour, IBackButtonHandler
    {
        /// <summary>
        /// Action of the daily quest the client reports itself, after the player has shared.
        /// </summary>
        private const string ShareQuestAction = "share";

        [SerializeField] private Button _openButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _helpButton;
        [SerializeField] private DailyQuestCardView[] _dailyQuestCards;
        [SerializeField] private WeeklyQuestView _weeklyQuestView;
        [SerializeField] private TimerView _dailyTimer;
        [SerializeField] private TimerView _weeklyTimer;
        [SerializeField] private Transform _rewardEffectsRoot;

        private IQuestsProvider _questsProvider;
        private IMoneyService _moneyService;
        private INativeSharingService _nativeSharingService;
        private ScreenManager _screenManager;
        private IBackButtonService _backButtonService;
        private DialogManager _dialogManager;

        /// <summary>
        /// Null until the first load arrives; ShowHelp then shows 0 crowns.
        /// </summary>
        private WeeklyQuestModel _weeklyQuest;
        /// <summary>
        /// Set by OnSharing and cleared by the next OnQuestsReceived, so one or more shares lead to
        /// at most one approval pass per load.
        /// </summary>
        private bool _sharedSinceLastLoad;

        public string BackButtonHandlerId
        {
            // The id under which the back button service knows this handler.
            get { return "quests"; }
        }

        [Inject]
        private void Init(
            IQuestsProvider questsProvider,
            IMoneyService moneyService,
            INativeSharingService nativeSharingService,
            ScreenManager screenManager,
            IBackButtonService backButtonService,
            DialogManager dialogManager)
        {
            _questsProvider = questsProvider;
            _moneyService = moneyService;
            _nativeSharingService = nativeSharingService;
            _screenManager = screenManager;
            _backButtonService = backButtonService;
            _dialogManager = dialogManager;

            // OnDestroy removes each handler added here. A subscription added here without removal
            // there keeps the provider or service calling a destroyed controller.
            _questsProvider.QuestsReceived += OnQuestsReceived;
            _nativeSharingService.Sharing += OnSharing;
            _openButton.onClick.AddListener(OpenHandler);
            _closeButton.onClick.AddListener(CloseHandler);
            _helpButton.onClick.AddListener(ShowHelp);
            // Every card is subscribed once, including cards later hidden for lack of quests,
            // since hiding a card does not remove these handlers.
            foreach (var card in _dailyQuestCards)
            {
                card.ChangeRequested += ChangeQuest;
                card.RewardRequested += TakeReward;
            }
        }

        private void OnDestroy()
        {
            _questsProvider.QuestsReceived -= OnQuestsReceived;
            _nativeSharingService.Sharing -= OnSharing;
            _openButton.onClick.RemoveListener(OpenHandler);
            _closeButton.onClick.RemoveListener(CloseHandler);
            _helpButton.onClick.RemoveListener(ShowHelp);
            foreach (var card in _dailyQuestCards)
            {
                card.ChangeRequested -= ChangeQuest;
                card.RewardRequested -= TakeReward;
            }
        }

        private void OpenHandler()
        {
            _backButtonService.Register(this);
            _screenManager.Show(GameScreen.Quests);
            // The cards are filled later, in OnQuestsReceived; until then they show whatever data
            // they last had.
            _questsProvider.GetQuests();
        }

        private void CloseHandler()
        {
            _screenManager.Show(GameScreen.Lobby);
            _backButtonService.UnRegister(this);
        }

        public void OnBackButtonPressed()
        {
            CloseHandler();
        }

        /// <summary>
        /// Cards beyond the number of daily quests are hidden.
        /// </summary>
        private void OnQuestsReceived(QuestsModel quests)
        {
            // With 3 cards and 2 daily quests, cards 0 and 1 get data while card 2 is hidden and
            // keeps its old Data.
            for (var i = 0; i < _dailyQuestCards.Length; i++)
            {
                var hasQuest = i < quests.DailyQuests.Count;
                _dailyQuestCards[i].gameObject.SetActive(hasQuest);
                if (hasQuest)
                {
                    _dailyQuestCards[i].SetData(quests.DailyQuests[i]);
                }
            }

            _weeklyQuest = quests.WeeklyQuest;
            _weeklyQuestView.SetData(_weeklyQuest);

            // The daily timer uses the first quest's expiry. With no daily quests it keeps its
            // previous text and time.
            if (quests.DailyQuests.Count > 0)
            {
                _dailyTimer.DescribeText = LocalizationManager.GetTranslation(ScriptTerms.quest_daily_title);
                // GetSecondsLeft gives a negative number once the expiry has passed, and 0 when
                // the text cannot be parsed.
                _dailyTimer.TimeRemaining = GetSecondsLeft(quests.DailyQuests[0].ExpiredTime);
            }
            _weeklyTimer.DescribeText = LocalizationManager.GetTranslation(ScriptTerms.quest_weekly_title1);
            _weeklyTimer.TimeRemaining = GetSecondsLeft(_weeklyQuest.ExpiredTime);

            // Runs after the cards got this load's data, so ApproveShareQuests checks the statuses
            // just received.
            if (_sharedSinceLastLoad)
            {
                _sharedSinceLastLoad = false;
                ApproveShareQuests();
            }
        }

        /// <summary>
        /// Only a completed quest whose reward has not been asked for yet is claimed, so a quest's
        /// reward is taken once.
        /// </summary>
        private void TakeReward(DailyQuestCardView card)
        {
            if (card.Status != DailyQuestStatusType.Complete || card.IsRewardRequested)
            {
                return;
            }
            // Set before the post, so a second press while the request is out returns early.
            // SetData clears it when new data reaches the card.
            card.IsRewardRequested = true;
            var quest = card.Data;
            // The quest is captured now because card.Data may be replaced by a reload or a change
            // before the reply arrives.
            _questsProvider.PostTakingReward(quest, weeklyQuest => OnRewardTaken(card, quest, weeklyQuest));
        }

        private void OnRewardTaken(DailyQuestCardView card, DailyQuestModel quest, WeeklyQuestModel weeklyQuest)
        {
            // A reference check: if another quest now sits on the card, neither the fly effect nor
            // the status change is applied. The weekly view and the money fetch still run.
            if (card.Data == quest)
            {
                FlyRewards(card.CompleteView);
                card.MarkRewardTaken();
            }
            _weeklyQuest = weeklyQuest;
            _weeklyQuestView.SetData(_weeklyQuest);
            _moneyService.GetMoney();
        }

        /// <summary>
        /// The reward flies to the balance and the crowns to the weekly bar, where their marks are
        /// on the screen.
        /// </summary>
        private void FlyRewards(DailyQuestCompleteView completeView)
        {
            // Each effect starts only if its target type is a key in MovingTargetMark.markMaper; a
            // missing key skips that effect alone.
            if (MovingTargetMark.markMaper.ContainsKey(TargetMarkType.MoneyBalans))
            {
                completeView.MoveBaseReward(_rewardEffectsRoot, TargetMarkType.MoneyBalans);
            }
            if (MovingTargetMark.markMaper.ContainsKey(TargetMarkType.WeeklyProgressBar))
            {
                completeView.MoveCrownReward(_rewardEffectsRoot, TargetMarkType.WeeklyProgressBar);
            }
        }

        private void ChangeQuest(DailyQuestCardView card)
        {
            // The same rule that shows the change button in the card view, so a press on a card
            // that no longer qualifies does nothing.
            if (card.Status != DailyQuestStatusType.InProgress || !card.Data.Changeable)
            {
                return;
            }
            // The id is captured so the reply can be matched. If the card shows a different quest
            // by then, the replacement is dropped.
            var questId = card.Data.ID;
            _questsProvider.PostChangeQuest(questId, newQuest =>
            {
                if (card.Data.ID == questId)
                {
                    card.ChangeData(newQuest);
                }
            });
        }

        private void ShowHelp()
        {
            var helpDialog = _dialogManager.Get<QuestHelpDialogView>(Dialog.QuestHelp);
            helpDialog.SetCrownAmount(_weeklyQuest != null ? _weeklyQuest.GoalAmount : 0);
            helpDialog.Show();
        }

        private void OnSharing()
        {
            _sharedSinceLastLoad = true;
        }

        /// <summary>
        /// The share quest is tracked by the client: after a share, the next load reports it done.
        /// </summary>
        private void ApproveShareQuests()
        {
            foreach (var card in _dailyQuestCards)
            {
                // Data is null on a card never filled by a load. Only an in-progress,
                // client-tracked quest with the share action qualifies.
                if (card.Data == null || card.Status != DailyQuestStatusType.InProgress || !card.Data.ClientTracked || card.Data.QuestAction != ShareQuestAction)
                {
                    continue;
                }
                var questId = card.Data.ID;
                // One post per matching card. Each reply replaces only its own card, and only
                // while that card still shows the approved quest's id.
                _questsProvider.PostApproveQuest(questId, approvedQuest =>
                {
                    if (card.Data.ID == questId)
                    {
                        card.SetData(approvedQuest);
                    }
                });
            }
        }

        private static double GetSecondsLeft(string expiredTime)
        {
            DateTime expires;
            // AdjustToUniversal converts a time with an offset to UTC before comparing with
            // UtcNow. A +02:00 expiry thus counts two hours earlier in UTC than its written clock
            // time.
            if (!DateTime.TryParse(expiredTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out expires))
            {
                return 0;
            }
            return (expires - DateTime.UtcNow).TotalSeconds;
        }
    }
}
