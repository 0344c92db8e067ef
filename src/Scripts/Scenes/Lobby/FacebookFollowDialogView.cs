/*
 * Offers a rewarded follow action. Show reads gem and coin amounts from a RewardedActionEntry.
 * Confirming starts a blocking long operation and claims the reward by id. The provider's result
 * event then ends that operation, refreshes money on success and opens the localized follow link.
 */
using System;
using JetBrains.Annotations;
using Assets.Scripts.Domain;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Scenes.LongOperation;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Utils;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class FacebookFollowDialogView : MessageBoxBase
    {
        [UsedImplicitly]
        [SerializeField]
        private TextMeshProUGUI _softPrizeText;

        [UsedImplicitly]
        [SerializeField]
        private TextMeshProUGUI _hardPrizeText;

        private IRewardedActionProvider _rewardedActionProvider;
        private ILongOperationService _longOperationService;
        private IMoneyService _moneyService;
        private RewardedActionEntry _action;

        [Inject]
        private void Init(IRewardedActionProvider rewardedActionProvider, 
                          ILongOperationService longOperationService,
                          IMoneyService moneyService)
        {
            _rewardedActionProvider = rewardedActionProvider;
            _longOperationService = longOperationService;
            _moneyService = moneyService;
            // Subscribed at injection and removed in OnDestroy, so the dialog reacts to claim
            // results for its whole lifetime.
            _rewardedActionProvider.RewardClaimResultReceived += OnRewardClaimResultReceived;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _rewardedActionProvider.RewardClaimResultReceived -= OnRewardClaimResultReceived;
        }

        public override void Show(object dataObject, Action<object> onConfirm)
        {
            // Any data object that is not a RewardedActionEntry leaves the dialog hidden, with
            // _action null.
            _action = dataObject as RewardedActionEntry;
            if (_action == null)
            {
                return;
            }
            _hardPrizeText.gameObject.SetActive(_action.Gems > 0);
            // Gems use plain formatting while coins use the scaled thousands format; each label
            // shows only for a positive amount.
            _hardPrizeText.text = NumberFormatter.Simple.Format(_action.Gems);
            
            _softPrizeText.gameObject.SetActive(_action.Coins > 0);
            _softPrizeText.text = NumberFormatter.ScaledThousands.Format(_action.Coins);

            Show();
        }

        private void OnRewardClaimResultReceived(object sender, RewardedActionClaimResultReceivedArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.LobbyRestRequest);
            if (e.Success)
            {
                _moneyService.GetMoney();
            }
            // Opens the follow link whether or not the claim succeeded.
            Application.OpenURL(ScriptLocalization.facebook_follow_link);
        }

        protected override void OnConfirmed(EventArgs args)
        {
            // Ends in OnRewardClaimResultReceived, which finishes the same LobbyRestRequest
            // operation.
            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);
            _rewardedActionProvider.ClaimReward(_action.Id);
            base.OnConfirmed(args);
        }
    }
}
