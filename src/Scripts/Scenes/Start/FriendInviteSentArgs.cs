using System;

namespace Assets.Scripts.Scenes.Start
{
    /// <summary>
    /// Carries the number of friends one invite was sent to.
    /// </summary>
    public class FriendInviteSentArgs : EventArgs
    {
        public int Count { get; private set; }

        public FriendInviteSentArgs(int count)
        {
            Count = count;
        }
    }
}
