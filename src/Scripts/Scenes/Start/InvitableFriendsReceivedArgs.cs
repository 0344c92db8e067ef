using System;
using System.Collections.Generic;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Carries the friends the player can invite.
    /// </summary>
    public class InvitableFriendsReceivedArgs : EventArgs
    {
        public List<FriendInfo> Friends { get; private set; }

        public InvitableFriendsReceivedArgs(List<FriendInfo> friends)
        {
            Friends = friends;
        }
    }
}
