/*
 * When Zenject initializes it, sets process-wide Unity application settings and applies the user's
 * language to I2 Localization. PauseStateProvider later switches the sleep timeout between
 * NeverSleep and SystemSetting.
 */
using Assets.Scripts.Localization;
using Assets.Scripts.Scenes;
using I2.Loc;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.Utils
{
    public class ApplicationSetup : IInitializable
    {
        private readonly ILocalizationService _localizationService;
        private readonly ISettingStorage _settingStorage;

        public ApplicationSetup(ILocalizationService localizationService, ISettingStorage settingStorage)
        {
            _settingStorage = settingStorage;
            _localizationService = localizationService;
        }

        public void Initialize()
        {
            Application.runInBackground = true;
            Application.targetFrameRate = 60;
            // Assigned on every start, replacing whatever value the storage held.
            _settingStorage.MusicVolume = -10;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
    
            LocalizationManager.CurrentLanguageCode = _localizationService.GetUserLocal();
        }
    }
}
