/*
 * Dictionary language codes, plus string-based getters and a setter for the user's dictionary and
 * locale.
 */
using System;

namespace Assets.Scripts.Localization
{
    [Serializable]
    public enum DictionaryLanguage
    {
        en,
        ru,
        fr,
        de,
        es,
        pt
    }

    public interface ILocalizationService
    {
        string GetUserDictionary();
        string GetUserLocal();
        void SetUserDictionary(string lang);
    }
}
