/*
 * Event arguments that carry a received playoff state snapshot to PlayoffStateSync subscribers,
 * read-only after construction.
 */
using System;
using Assets.Scripts.Domain.Dto;

namespace Assets.Scripts.Network.DataProviders
{
    public class PlayoffStateSyncArgs : EventArgs
    {
        public PlayoffStateSyncDto PlayoffStateSync { get; private set; }

        public PlayoffStateSyncArgs(PlayoffStateSyncDto playoffStateSync)
        {
            PlayoffStateSync = playoffStateSync;
        }
    }
}
