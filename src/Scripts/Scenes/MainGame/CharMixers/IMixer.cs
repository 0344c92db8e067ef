/*
 * Mixes a char array into a list, given the real word.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Scenes.MainGame.CharMixers
{
    public interface IMixer
    {
        List<char> Mix(char[] toMix, string realWord);
    }
}
