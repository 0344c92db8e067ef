/*
 * Carries a finished round's RoundResult to event handlers; it is set once, in the constructor.
 */
using System;
using Assets.Scripts.Domain;

namespace Assets.Scripts.Scenes.MainGame
{
    public class FinishRoundArgs: EventArgs
    {
        public RoundResult Result { get; private set; }
        public FinishRoundArgs(RoundResult result)
        {
            Result = result;
        }
    }
}
