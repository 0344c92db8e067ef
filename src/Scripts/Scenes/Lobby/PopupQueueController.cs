using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Domain;
using Assets.Scripts.Domain.Dto.Resources;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    /// <summary>
    /// Queues the level-up, new-content and new-achievement dialogs and shows them one at a time,
    /// in the order they were queued, while the lobby is active. The next one opens only once the
    /// previous one has been closed and has gone from the screen.
    /// </summary>
    public class PopupQueueController : MonoBehaviour
    {
        [SerializeField] private LevelUpDialogView _levelUpDialog;
        [SerializeField] private NewContentDialogView _newContentDialog;
        [SerializeField] private NewAchievementDialogView _newAchievementDialog;

        private class Popup
        {
            public MessageBoxBase Dialog;
            public Action Show;
        }

        private readonly Queue<Popup> _queue = new Queue<Popup>();

        private IGameController _gameController;
        private bool _isLobbyActive;

        /// <summary>
        /// The dialog on screen, kept until it has gone after closing; null when none is shown.
        /// </summary>
        private MessageBoxBase _shownDialog;

        [Inject]
        private void Init(IGameController gameController)
        {
            _gameController = gameController;
            _gameController.LobbyActivated += OnLobbyActivated;
            _gameController.SearchGameCanceled += OnLobbyActivated;
            _gameController.ArenaSelectedToPlay += OnLobbyLeft;
            _gameController.RestoringGame += OnLobbyLeft;
            _gameController.PlayoffActivated += OnPlayoffActivated;

            foreach (var dialog in new MessageBoxBase[] { _levelUpDialog, _newContentDialog, _newAchievementDialog })
            {
                dialog.Canceled += OnDialogClosed;
                dialog.Confirmed += OnDialogClosed;
            }
        }

        private void OnDestroy()
        {
            _gameController.LobbyActivated -= OnLobbyActivated;
            _gameController.SearchGameCanceled -= OnLobbyActivated;
            _gameController.ArenaSelectedToPlay -= OnLobbyLeft;
            _gameController.RestoringGame -= OnLobbyLeft;
            _gameController.PlayoffActivated -= OnPlayoffActivated;

            foreach (var dialog in new MessageBoxBase[] { _levelUpDialog, _newContentDialog, _newAchievementDialog })
            {
                dialog.Canceled -= OnDialogClosed;
                dialog.Confirmed -= OnDialogClosed;
            }
        }

        public void EnqueueLevelUp(LevelUpDto levelUp)
        {
            Enqueue(_levelUpDialog, () => _levelUpDialog.Show(levelUp.NewLevel, GetPrize(levelUp.Reward)));
        }

        public void EnqueueNewContent(TileResourceDto tile)
        {
            Enqueue(_newContentDialog, () => _newContentDialog.Show(tile));
        }

        public void EnqueueAchievement(UserAchievement achievement)
        {
            Enqueue(_newAchievementDialog, () => _newAchievementDialog.Show(achievement));
        }

        private void Enqueue(MessageBoxBase dialog, Action show)
        {
            _queue.Enqueue(new Popup { Dialog = dialog, Show = show });
            ShowNext();
        }

        private void ShowNext()
        {
            if (!_isLobbyActive || _shownDialog != null || _queue.Count == 0)
            {
                return;
            }

            var popup = _queue.Dequeue();
            _shownDialog = popup.Dialog;
            popup.Show();
        }

        private void OnDialogClosed(object sender, EventArgs e)
        {
            if (!ReferenceEquals(sender, _shownDialog))
            {
                return;
            }
            StartCoroutine(ShowNextWhenHidden(_shownDialog));
        }

        /// <summary>
        /// Waits for the closed dialog's hide to finish, so that the same dialog can be shown
        /// again for the next entry.
        /// </summary>
        private IEnumerator ShowNextWhenHidden(MessageBoxBase dialog)
        {
            while (dialog.IsShown)
            {
                yield return null;
            }
            _shownDialog = null;
            ShowNext();
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _isLobbyActive = true;
            ShowNext();
        }

        private void OnLobbyLeft(object sender, EventArgs e)
        {
            _isLobbyActive = false;
        }

        private void OnPlayoffActivated(string arenaId)
        {
            _isLobbyActive = false;
        }

        /// <summary>
        /// Coins count as soft currency and gems as hard; bonus counts are added in.
        /// </summary>
        private static Money GetPrize(ConsumableResource reward)
        {
            var prize = new Money(0, 0);
            foreach (var count in reward.Counts)
            {
                if (count.Type == ShopItemType.Coins)
                {
                    prize.TotalSoft += count.Count + count.BonusCount;
                }
                else if (count.Type == ShopItemType.Gems)
                {
                    prize.TotalHard += count.Count + count.BonusCount;
                }
            }
            return prize;
        }
    }
}
