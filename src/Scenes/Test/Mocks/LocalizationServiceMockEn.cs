/*
 * Fixes both the dictionary and the interface language to "en"; SetUserDictionary has no effect.
 */
using Assets.Scripts.Localization;

namespace Assets.Scenes.Test.Mocks
{
    public class LocalizationServiceMockEn : ILocalizationService
    {
        public string GetUserDictionary()
        {
            return "en";
        }

        public string GetUserLocal()
        {
            return "en";
        }

        public void SetUserDictionary(string lang)
        {
        }
    }
}
