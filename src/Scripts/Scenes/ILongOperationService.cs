/*
 * Names the long operation kinds and declares a service to start one normally or immediately,
 * cancel it, or finish it, each with a matching event.
 */
using System;

namespace Assets.Scripts.Scenes
{
    public enum LongOperationType
    {
        BuyShopItem,
        LobbyRestRequest,
        TileOperation,

        LeaderBorder,
        RewardedVideo,

        PrivateGame
    }
}

namespace Assets.Scripts.Scenes.LongOperation
{
    public interface ILongOperationService
    {
        void StartLongOperation(LongOperationType operationType);

        void StartLongOperationImmediately(LongOperationType operationType);

        /// <summary>
        /// Cancel takes no operation kind, unlike start and finish.
        /// </summary>
        void CancelLongOperation();

        void FinishLongOperation(LongOperationType operationType);

        event EventHandler<LongOperationArgs> LongOperationStarted;

        event EventHandler LongOperationCanceled;

        event EventHandler<LongOperationArgs> LongOperationFinished;
    }
}
