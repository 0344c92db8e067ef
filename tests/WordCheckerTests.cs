/*
 * Feeds three words through a WordChecker built on a small English list and records which event
 * each Check raises. The results show that a repeated word is reported as already existing even
 * when the case differs.
 */
using Assets.Scripts.Localization;
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.MainGame;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WordCheckerTests
    {
        [Fact]
        public void SortsWordsIntoCorrectIncorrectAndAlreadyExists()
        {
            // The only non-empty list is passed second, so this "en" key must select it for "cat"
            // to be found.
            PlayerPrefs.SetString("userDictionaryKey", "en");
            var en = new TextAsset("CAT,DOG,TAC");
            var empty = new TextAsset("");
            var loader = new DictionaryLoader(empty, en, empty, empty, empty, empty, new LocalizationService(new SettingStorage()));
            var checker = new WordChecker(new WordDictionary(loader));
            string last = null;
            // Each handler overwrites last, so each assertion sees the event from the latest Check
            // only.
            checker.Correct += (s, e) => last = "correct " + e.Word;
            checker.Incorrect += (s, e) => last = "incorrect " + e.Word;
            checker.AlreadyExists += (s, e) => last = "exists " + e.Word;

            Assert.True(checker.Check("cat"));
            Assert.Equal("correct cat", last);
            Assert.False(checker.Check("CAT"));
            Assert.Equal("exists CAT", last);
            // "act" is not in the list, yet Check returns true here while raising Incorrect.
            Assert.True(checker.Check("act"));
            Assert.Equal("incorrect act", last);
        }
    }
}
