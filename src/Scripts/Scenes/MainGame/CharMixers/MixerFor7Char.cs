/*
 * Shuffles a seven-letter word so the letters at positions 0, 3 and 6 move inward and those slots
 * get other letters of the word. For ABCDEFG, A, D and G are set aside, and slots 0, 3 and 6 draw
 * from B, C, E and F, say C, F and B. The leftover E joins A, D and G to fill slots 1, 2, 4 and 5
 * in random order. realWord needs at least seven chars.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Scenes.MainGame.CharMixers
{
    public class MixerFor7Char : MixerBase
    {
        public override List<char> Mix(char[] toMix, string realWord)
        {
            var firstChar = realWord[0];
            var middleChar = realWord[3];
            var lastChar = realWord[6];

            var mostWantedChars = new List<char> {firstChar, middleChar, lastChar};

            // Remove drops a single occurrence, so a repeated letter stays in the pool once for
            // each extra copy.
            var restChars = new List<char>(realWord.ToCharArray());
            restChars.Remove(firstChar);
            restChars.Remove(middleChar);
            restChars.Remove(lastChar);
            
            var result = new List<char>(realWord.ToCharArray());

            result[0] = restChars
                .OrderBy(c => UnityEngine.Random.value)
                .First();
            restChars.Remove(result[0]);

            result[3] = restChars
                .OrderBy(c => UnityEngine.Random.value)
                .First();
            restChars.Remove(result[3]);

            result[6] = restChars
                .OrderBy(c => UnityEngine.Random.value)
                .First();
            restChars.Remove(result[6]);


            mostWantedChars.AddRange(restChars);

            for (int i = 0; i < 7; i++)
            {
                switch (i)
                {
                    case 0:
                    case 3:
                    case 6:
                        continue;
                }

                var randomChar = mostWantedChars
                    .OrderBy(c => UnityEngine.Random.value)
                    .First();

                result[i] = randomChar;
                mostWantedChars.Remove(randomChar);
            }

            return result;
        }
    }
}
