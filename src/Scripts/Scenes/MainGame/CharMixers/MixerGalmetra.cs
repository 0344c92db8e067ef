/*
 * Picks a mixer by the length of toMix: exactly seven chars go to MixerFor7Char, which works from
 * realWord, and any other length goes to MixerSimple.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Assets.Scripts.Scenes.MainGame.CharMixers
{
    [UsedImplicitly]
    public class MixerGalmetra : MixerBase
    {
        private readonly IMixer _mixer7 = new MixerFor7Char();
        private readonly IMixer _mixerSimple = new MixerSimple();

        public override List<char> Mix(char[] toMix, string realWord)
        {
            var mixer = toMix.Length == 7 ? _mixer7 : _mixerSimple;
            return mixer.Mix(toMix, realWord);
        }
    }
}
