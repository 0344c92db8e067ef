using System;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Carries the current tiles and the bonus tile, which may be null.
    /// </summary>
    public class CharSetChangedArgs : EventArgs
    {
        public CharController[] Chars { get; private set; }
        public CharController BonusChar { get; private set; }

        public CharSetChangedArgs(CharController[] chars, CharController bonusChar)
        {
            Chars = chars;
            BonusChar = bonusChar;
        }
    }
}
