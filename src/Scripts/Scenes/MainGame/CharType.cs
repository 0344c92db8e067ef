using System;

namespace Assets.Scripts.Scenes.MainGame
{
    /// <summary>
    /// Character on the board type.
    /// </summary>
    [Serializable]
    public enum CharType
    {
        /// <summary>
        /// Character in the charset.
        /// </summary>
        CharSetChar,

        /// <summary>
        /// Character in the entered word.
        /// </summary>
        WordChar
    }
}
