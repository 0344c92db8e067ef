/*
 * Empty event data; TournamentRewardClaimed carries no details to its listeners.
 */
using System;

namespace Assets.Scripts.Tournament.Model
{
    public class TournamentRewardClaimedArgs : EventArgs
    {
    }
}
