/*
 * Chooses the language code the game uses and keeps the player's choice in setting storage. A
 * stored choice wins; otherwise the device language is mapped to one of six supported codes, with
 * English as the fallback. Changing the stored code also switches the localization library's
 * current language and reloads the first scene.
 */
using Assets.Scripts.Scenes;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Localization
{
    public class LocalizationService : ILocalizationService
    {
        private readonly ISettingStorage _settingStorage;

        public LocalizationService(ISettingStorage settingStorage)
        {
            _settingStorage = settingStorage;
        }

        public string GetUserLocal()
        {
            var lang = _settingStorage.UserDictionary;
            if (string.IsNullOrEmpty(lang))
            {
                lang = GetSystemLocal();
            }
            return lang;
        }

        private string GetSystemLocal()
        {
            var systemLocal = Application.systemLanguage;
            switch (systemLocal)
            {
                    case SystemLanguage.Belarusian:
                    case SystemLanguage.Russian:
                    case SystemLanguage.Ukrainian:
                        // Belarusian and Ukrainian devices share the Russian dictionary; e.g. a
                        // Ukrainian device yields "ru".
                        return "ru";
                    case SystemLanguage.French:
                        return "fr";
                    case SystemLanguage.German:
                        return "de";
                    case SystemLanguage.Spanish:
                        return "es";
                    case SystemLanguage.Portuguese:
                        return "pt";
                    default:
                        return "en";
            }
        }

        public string GetUserDictionary()
        {
            var lang = _settingStorage.UserDictionary;
            // first run - set dictionary from device setting
            if (string.IsNullOrEmpty(lang))
            {
                lang = GetDefaultUserDictionary();
                // Storing the default goes through SetUserDictionary, so the first call on a fresh
                // install also switches the language and reloads scene 0.
                SetUserDictionary(lang);
            }
            return lang;
        }
        
        public void SetUserDictionary(string lang)
        {
            // Setting the code that is already stored does nothing: no write, no language switch
            // and no reload.
            if (_settingStorage.UserDictionary != lang)
            {
                _settingStorage.UserDictionary = lang;
                LocalizationManager.CurrentLanguageCode = lang;
                // Loads build index 0 asynchronously; the current scene keeps running until that
                // load completes.
                SceneManager.LoadSceneAsync(0);
            }
        }
        
        private string GetDefaultUserDictionary()
        {
            // Only reached when nothing is stored, so GetUserLocal returns the device mapping
            // here; any code outside the six listed becomes "en".
            switch (GetUserLocal())
            {
                case "ru":
                    return "ru";
                case "fr":
                    return "fr";
                case "de":
                    return "de";
                case "es":
                    return "es";
                case "pt":
                    return "pt";
                default:
                    return "en";
            }
        }
    }
}
