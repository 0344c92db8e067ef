/*
 * Shows or hides one rewarded-action element in the lobby and opens the FollowFacebook dialog for
 * it when its claim button is pressed. Each lobby activation requests the status of the action
 * named by ActionId. Status replies and claim results both land in OnActionStatusReceived, which
 * stores the matching entry in _action and sets visibility. ShowDialog relies on that stored
 * entry, so clicks before the first matching reply do nothing.
 */
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.Domain;
using Assets.Scripts.UI;
using System;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class RewardedActionController : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Button _claimButton;

        [SerializeField]
        private GameObject _actionObject;
        public string ActionId;

        private IRewardedActionProvider _rewardedActionProvider;
        private DialogManager _dialogManager;
        private IGameController _gameController;
        private RewardedActionEntry _action;

        [Inject]
        private void Init(IGameController gameController, IRewardedActionProvider rewardedActionProvider, DialogManager dialogManager)
        {
            _gameController = gameController;
            _gameController.LobbyActivated += OnLobbyActivated;
            _rewardedActionProvider = rewardedActionProvider;
            _rewardedActionProvider.ActionStatusReceived += OnActionStatusReceived;
            _rewardedActionProvider.RewardClaimResultReceived += OnActionStatusReceived;
            _dialogManager = dialogManager;

            // Hidden until a status reply for this ActionId arrives.
            _actionObject.SetActive(false);
            _claimButton.onClick.AddListener(ShowDialog);
        }

        private void OnDestroy()
        {
            // The null checks cover an object destroyed before injection ran.
            if (_gameController != null)
                _gameController.LobbyActivated -= OnLobbyActivated;
            if (_rewardedActionProvider != null)
            {
                _rewardedActionProvider.ActionStatusReceived -= OnActionStatusReceived;
                _rewardedActionProvider.RewardClaimResultReceived -= OnActionStatusReceived;
            }
        }

        private void ShowDialog()
        {
            if (_action != null)
                _dialogManager.Show(Dialog.FollowFacebook, _action, null );
        }

        private void OnLobbyActivated(object sender, EventArgs e)
        {
            _rewardedActionProvider.GetActionStatus(ActionId);
        }

        private void OnActionStatusReceived(object sender, RewardedActionStatusReceivedArgs e)
        {
            // Replies for other actions are ignored, so several controllers can share one
            // provider.
            if (e.Action != null && e.Action.Id == ActionId)
            {
                _action = e.Action;
                // Visible while uses remain: MaxRepeat 3 with UsedCount 2 shows it, and UsedCount
                // 3 hides it.
                _actionObject.SetActive( e.Action.MaxRepeat > e.UsedCount);
            }
        }
    }
}
