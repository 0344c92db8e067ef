/*
 * Runs the flow that trades a watched rewarded video for coins. A claim click starts a
 * RewardedVideo long operation and requests a video. If one is available, the long operation ends
 * and the video plays; if none is available or an error occurs, it ends and an error dialog is
 * shown. A completed video triggers a reward claim, and its result refreshes the video status and,
 * on success, the money. The claim button is shown on the game-mode screen and hidden on the
 * arena-selection screen.
 */
using System;
using Assets.Scripts.UI;
using UnityEngine;
using Assets.Scripts.Services;
using Assets.Scripts.Network.DataProviders;
using Assets.Scripts.Network;
using Assets.Scripts.Scenes.LongOperation;
using UnityEngine.UI;

namespace Assets.Scripts.Scenes.Lobby
{
    public class CoinsForVideoController : MonoBehaviour
    {
        [SerializeField] Button _claimButton;
        IRewardedVideoService _rewardedVideoService;
        ILongOperationService _longOperationService;
        IMoneyService _moneyService;
        IPlayerVideoStatusProvider _videoStatusProvider;
        DialogManager _dialogManager;
        LobbyController _lobbyContoller;

        [Zenject.Inject]
        void Init(IRewardedVideoService rewardedVideoService,
                    ILongOperationService longOperationService,
                    IMoneyService moneyService,
                    IPlayerVideoStatusProvider videoStatusProvider,
                    LobbyController lobbyContoller,
                    DialogManager dialogManager)
        {
            _rewardedVideoService = rewardedVideoService;
            _longOperationService = longOperationService;
            _moneyService = moneyService;
            _videoStatusProvider = videoStatusProvider;
            _lobbyContoller = lobbyContoller;
            _dialogManager = dialogManager;
            // All service and lobby subscriptions made here are removed in OnDestroy.
            _rewardedVideoService.VideoAvailable += OnVideoAvailable;
            _rewardedVideoService.VideoNotAvailable += OnVideoNotAvailable;
            _rewardedVideoService.VideoFinished += OnVideoFinished;
            _rewardedVideoService.VideoError += OnVideoError;
            _lobbyContoller.SelectingGameModeScreenActivated += SelectingGameModeScreenActivatedHandler;
            _lobbyContoller.SelectingArenaScreenActivated += SelectingArenaScreenActivatedHandler;
            _claimButton.onClick.AddListener(ShowVideo);
        }

        void OnDestroy()
        {
            _rewardedVideoService.VideoAvailable -= OnVideoAvailable;
            _rewardedVideoService.VideoNotAvailable -= OnVideoNotAvailable;
            _rewardedVideoService.VideoFinished -= OnVideoFinished;
            _rewardedVideoService.VideoError -= OnVideoError;
            _lobbyContoller.SelectingGameModeScreenActivated -= SelectingGameModeScreenActivatedHandler;
            _lobbyContoller.SelectingArenaScreenActivated -= SelectingArenaScreenActivatedHandler;
            _claimButton.onClick.RemoveListener(ShowVideo);
        }

        void SelectingGameModeScreenActivatedHandler()
        {
            _claimButton.gameObject.SetActive(true);
        }

        void SelectingArenaScreenActivatedHandler()
        {
            _claimButton.gameObject.SetActive(false);
        }

        void OnVideoAvailable(object sender, EventArgs e)
        {
            // Ends the long operation started in ShowVideo before playback starts.
            _longOperationService.FinishLongOperation(LongOperationType.RewardedVideo);
            _rewardedVideoService.PlayVideo();
        }

        void OnVideoNotAvailable(object sender, EventArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.RewardedVideo);
            // Arguments are the explanation text first and the title second.
            _dialogManager.Get(Dialog.CommonError)
                .Show(I2.Loc.ScriptLocalization.error_dialog_video_not_available_explanation,
                        I2.Loc.ScriptLocalization.error_dialog_video_not_available_title);
        }

        void OnVideoFinished(object sender, VideoFinishedEventArgs e)
        {
            // A video closed early (IsFinished false) claims nothing. The long operation already
            // ended when the video became available.
            if (e.IsFinished)
            {
                // Subscribes just before each claim; the result handler unsubscribes itself.
                _videoStatusProvider.ClaimRewardResultReceived += OnClaimRewardResultReceived;
                _videoStatusProvider.ClaimRewardForVideo();
            }
        }

        void OnClaimRewardResultReceived(object sender, ClaimRewardResultReceivedArgs e)
        {
            _videoStatusProvider.ClaimRewardResultReceived -= OnClaimRewardResultReceived;
            // Video status is refreshed whether or not the claim succeeded.
            _videoStatusProvider.GetPlayerVideoStatus();

            // Money is fetched only for a successful claim.
            if (e.Result)
                _moneyService.GetMoney();
        }

        void OnVideoError(object sender, VideoErrorEventArgs e)
        {
            _longOperationService.FinishLongOperation(LongOperationType.RewardedVideo);
            _dialogManager.Get(Dialog.CommonError)
                .Show(I2.Loc.ScriptLocalization.error_dialog_video_explanation,
                        I2.Loc.ScriptLocalization.error_dialog_video_title);
        }

        /// <summary>
        /// Every click starts a long operation. It ends only through the available, not-available
        /// or error handlers.
        /// </summary>
        void ShowVideo()
        {
            _longOperationService.StartLongOperation(LongOperationType.RewardedVideo);
            _rewardedVideoService.RequestVideo();
        }
    }
}
