/*
 * Exercises MixerGalmetra. One button mixes the inspector Word and stores the result in Result.
 * The other loads every word through a DictionaryLoader built from the Dictionary asset and logs
 * each word whose mix does not use up all of its letters.
 */
using System.Collections.Generic;
using Assets.Scenes.Test.Mocks;
using Assets.Scripts.Scenes.MainGame;
using Assets.Scripts.Scenes.MainGame.CharMixers;
using UnityEngine;

namespace Assets.Scenes.Test
{
    public class MixerTest : MonoBehaviour
    {
        public string Word;
        public string Result;
        public TextAsset Dictionary;


        void OnGUI()
        {
            if (GUILayout.Button("Test word mix"))
            {
                List<char> res = new MixerGalmetra().Mix(Word.ToCharArray(), Word);
                Result = new string(res.ToArray());
            }

            if (GUILayout.Button("Test all words"))
            {
                
                MixerGalmetra mixer = new MixerGalmetra();
                // The same TextAsset fills all six dictionary slots, and a Russian localization
                // mock is supplied.
                DictionaryLoader loader = new DictionaryLoader(Dictionary, Dictionary, Dictionary, Dictionary, Dictionary, Dictionary, new LocalizationServiceMock());
                Debug.Log("START");
                foreach (string word in loader.Words)
                {
                    List<char> res = mixer.Mix(word.ToCharArray(), word);

                    // check remaining characters
                    List<char> remainings = new List<char>(word);
                    foreach (char c in res)
                    {
                        remainings.Remove(c);
                    }

                    if (remainings.Count != 0)
                    {
                        Debug.LogErrorFormat("Word = {0}, result = {1}", word, new string(res.ToArray()));
                    }
                }
                Debug.Log("END");
            }
        }
    }
}
