using System;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Carries a char taken out of the entered word and the index of the tile it came from.
    /// </summary>
    public class CharRemovedArgs : EventArgs
    {
        public int CharSetIndex { get; private set; }
        public bool IsBonusChar { get; private set; }
        public char Value { get; private set; }

        public CharRemovedArgs(int charSetIndex, bool isBonusChar, char value)
        {
            CharSetIndex = charSetIndex;
            IsBonusChar = isBonusChar;
            Value = value;
        }
    }
}
