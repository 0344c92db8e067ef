/*
 * Lists rewarded actions, checks one action's status, and claims its reward by action id. Each
 * call returns nothing and has a matching event for its result.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IRewardedActionProvider : IApiDataProvider
    {
        void GetActions();

        void GetActionStatus(string actionId);

        void ClaimReward(string actionId);

        event EventHandler<RewardedActionsReceivedArgs> ActionsReceived;

        event EventHandler<RewardedActionStatusReceivedArgs> ActionStatusReceived;

        event EventHandler<RewardedActionClaimResultReceivedArgs> RewardClaimResultReceived;
    }
}
