/*
 * Fixes both the dictionary and the interface language to "ru" and ignores any attempt to change
 * the dictionary.
 */
using Assets.Scripts.Localization;

namespace Assets.Scenes.Test.Mocks
{
    public class LocalizationServiceMock : ILocalizationService
    {
        public string GetUserDictionary()
        {
            return "ru";
        }

        public string GetUserLocal()
        {
            return "ru";
        }

        public void SetUserDictionary(string lang)
        {
        }
    }
}
