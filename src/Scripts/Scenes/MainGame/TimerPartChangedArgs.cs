/*
 * Event data for a change of round part: the new part and the score multiplier that applies from
 * then on.
 */
using Assets.Scripts.Domain;
using System;

namespace Assets.Scripts.Scenes.MainGame
{
    public class TimerPartChangedArgs: EventArgs
    {
        public TimerPartChangedArgs(RoundPart newPart, int scoreFactor)
        {
            NewPart = newPart;
            ScoreFactor = scoreFactor;
        }
        
        public RoundPart NewPart { get; private set; }
        public int ScoreFactor { get; private set; }
    }
}
