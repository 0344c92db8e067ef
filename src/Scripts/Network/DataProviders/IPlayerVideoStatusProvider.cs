/*
 * Requests the player's video status and claims the video reward. Events mark a status request
 * starting, the status arriving and the claim result.
 */
using System;

namespace Assets.Scripts.Network.DataProviders
{
    public interface IPlayerVideoStatusProvider : IApiDataProvider
    {
        void GetPlayerVideoStatus();

        void ClaimRewardForVideo();

        event EventHandler<PlayerVideoStatusReceivedArgs> PlayerVideoStatusReceived;

        event EventHandler StatusRequestStarted;

        event EventHandler<ClaimRewardResultReceivedArgs> ClaimRewardResultReceived;
    }
}
