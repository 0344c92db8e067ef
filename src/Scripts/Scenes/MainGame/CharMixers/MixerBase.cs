/*
 * Base for character mixers. GetRandomExcept copies the choices, drops one occurrence of
 * exceptThis and returns a random remaining char; it throws if none remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame.CharMixers
{
    public abstract class MixerBase : IMixer
    {
        public abstract List<char> Mix(char[] toMix, string realWord);

        protected char GetRandomExcept(

                IEnumerable<char> charsToSelect,
                char exceptThis)
        {
            var chars = new List<char>(charsToSelect);
            chars.Remove(exceptThis);

            return chars
                .OrderBy(c => Random.value)
                .First();
        }
    }
}
