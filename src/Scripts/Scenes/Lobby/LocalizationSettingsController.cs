/*
 * Keeps the lobby's language flag images and language buttons in step with the user's dictionary
 * language and lets the user change it. The current language is read from the localization service
 * when Zenject injects the component; a change updates the visuals first and then saves the new
 * language, starting a long operation only when the language really differs.
 */
using Assets.Scripts.Localization;
using Assets.Scripts.Scenes.LongOperation;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Assets.Scripts.Scenes.Lobby
{
    public class LocalizationSettingsController : MonoBehaviour
    {
        [SerializeField] private Image[] _langImages;
        [SerializeField] private LangSettingButton[] _langButtons;
        [SerializeField] private Sprite[] _langSprites;

        private ILocalizationService _localizationService;
        private ILongOperationService _longOperationService;

        /// <summary>
        /// Runs on injection, so the visuals show the stored language before any user input.
        /// </summary>
        [Inject]
        private void Init(ILocalizationService localizationService, ILongOperationService longOperationService)
        {
            _localizationService = localizationService;
            _longOperationService = longOperationService;

            var lang = ParseLangString(_localizationService.GetUserDictionary());
            UpdateImages(lang);
            UpdateButtons(lang);
        }

        public void SetUserDictionary(string langString)
        {
            var lang = ParseLangString(langString);

            // Compares against the enum name, so an input of "EN" parses to en and is treated as
            // no change when "en" is stored.
            if (_localizationService.GetUserDictionary() == lang.ToString())
            {
                return;
            }

            _longOperationService.StartLongOperationImmediately(LongOperationType.LobbyRestRequest);

            UpdateImages(lang);
            UpdateButtons(lang);
            _localizationService.SetUserDictionary(lang.ToString());
        }

        private void UpdateImages(DictionaryLanguage lang)
        {
            foreach (var image in _langImages)
            {
                // The enum value is used as an array index, so _langSprites must hold one sprite
                // per DictionaryLanguage value in enum order.
                image.sprite = _langSprites[(int)lang];
            }
        }

        private void UpdateButtons(DictionaryLanguage lang)
        {
            foreach (var button in _langButtons)
            {
                button.Selected = button.Language == lang;
            }
        }

        /// <summary>
        /// Null or empty falls back to en; any other text must match an enum name,
        /// case-insensitively, or Enum.Parse throws.
        /// </summary>
        private static DictionaryLanguage ParseLangString(string langString)
        {
            if (string.IsNullOrEmpty(langString))
            {
                return DictionaryLanguage.en;
            }
            return (DictionaryLanguage)Enum.Parse(typeof(DictionaryLanguage), langString, true);
        }
    }
}
