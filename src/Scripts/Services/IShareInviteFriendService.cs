/*
 * Shares an invite, with a Shared event.
 */
using System;

namespace Assets.Scripts.Services
{
    public interface IShareInviteFriendService
    {
        event Action Shared;

        void Share();
    }
}
