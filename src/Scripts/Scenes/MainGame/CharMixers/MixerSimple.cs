/*
 * Returns the chars of toMix in random order by sorting them on a fresh random key per char.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame.CharMixers
{
    public class MixerSimple : IMixer
    {
        public List<char> Mix(char[] toMix, string realWord)
        {
            return toMix.OrderBy(r => Random.value).ToList( );
        }
    }
}
