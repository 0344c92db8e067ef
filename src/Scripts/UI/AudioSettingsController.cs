/*
 * Keeps the music and sound-effect on/off state in step with stored settings and the audio mixer.
 * Zenject supplies the storage and AudioController through Init, which Start relies on. Start
 * applies the stored values to the mixer and to the two toggle buttons. Setting MusicEnabled or
 * SfxEnabled writes the flag to storage and sends the mixer either the stored volume or -80.
 */
using Assets.Scripts.Scenes;
using Assets.Scripts.Scenes.Lobby;
using UnityEngine;
using Zenject;

namespace Assets.Scripts.UI
{
    public class AudioSettingsController : MonoBehaviour
    {
        [SerializeField]
        private SettingButtonOnOff _sfxButton;

        [SerializeField]
        private SettingButtonOnOff _musicButton;

        private AudioController _audioController;

        private bool _musicEnabled;
        public bool MusicEnabled
        {
            get { return _musicEnabled; }
            set
            {
                _musicEnabled = value;
                _settingStorage.MusicEnabled = value;
                // When disabled, -80 is sent but the stored MusicVolume is left untouched, so
                // enabling again restores it; e.g. MusicVolume -10 gives -10 when on and -80 when
                // off.
                _audioController.SetMusicVolume(_musicEnabled ? _settingStorage.MusicVolume : -80);
            }
        }

        private bool _sfxEnabled;


        public bool SfxEnabled
        {
            get { return _sfxEnabled; }
            set
            {
                _sfxEnabled = value;
                _settingStorage.SfxEnabled = value;
                _audioController.SetSfxVolume(_sfxEnabled ? _settingStorage.SfxVolume : -80);
            }
        }

        private ISettingStorage _settingStorage;

        [Inject]
        private void Init(ISettingStorage settingStorage, AudioController audioController)
        {
            _audioController = audioController;
            _settingStorage = settingStorage;
        }

        /// <summary>
        /// Applies the stored volumes to the mixer without touching the backing fields or the
        /// buttons.
        /// </summary>
        private void LoadMusicSettings()
        {
            bool musicEnabled = _settingStorage.MusicEnabled;
            float musicVolume = _settingStorage.MusicVolume;
            bool sfxEnabled = _settingStorage.SfxEnabled;
            float sfxVolume = _settingStorage.SfxVolume;

            Debug.LogFormat("Loaded audio settings:  music on = {0} ({1} dB), sfx on = {2} ({3} dB)",
                             musicEnabled, musicVolume, sfxEnabled, sfxVolume);

            _audioController.SetMusicVolume(musicEnabled ? musicVolume : -80);
            // The sound-effect volume follows the same rule: the stored volume when enabled, -80
            // when not.
            _audioController.SetSfxVolume(sfxEnabled ? sfxVolume : -80);
        }

        private void Start()
        {
            LoadMusicSettings();
            _sfxButton.On = _settingStorage.SfxEnabled;
            _musicButton.On = _settingStorage.MusicEnabled;
        }
    }
}
