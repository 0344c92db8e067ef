/*
 * Shares the localized invite text through the native sharing service and raises Shared once the
 * sharing service reports that sharing happened.
 */
using System;
using I2.Loc;

namespace Assets.Scripts.Services
{
    public class ShareInviteFriendService : IShareInviteFriendService
    {
        private INativeSharingService _nativeSharingService;

        /// <summary>
        /// Starts as an empty delegate so that Shared() needs no null check.
        /// </summary>
        public event Action Shared = () => { };

        public ShareInviteFriendService(INativeSharingService nativeSharingService)
        {
            _nativeSharingService = nativeSharingService;
        }

        private void SharingHandler() 
        {
            // Unsubscribes before raising, so each Share call produces at most one Shared from
            // this handler.
            _nativeSharingService.Sharing -= SharingHandler;
            Shared();
        }

        public void Share()
        {
            // Subscribes before ShareText so that a Sharing event raised during the call is still
            // caught.
            _nativeSharingService.Sharing += SharingHandler;
            _nativeSharingService.ShareText(ScriptLocalization.store_app_name, ScriptLocalization.invite_friend_message);
        }
    }
}
