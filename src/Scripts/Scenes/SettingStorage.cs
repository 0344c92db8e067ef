/*
 * Stores audio and user settings in PlayerPrefs; every getter reads and every setter writes
 * through directly, with no cached copy in this class.
 */
namespace Assets.Scripts.Scenes
{
    using UnityEngine;

    public class SettingStorage : ISettingStorage
    {
        private const string MusicVolumeKey = "musicVolumeKey";
        private const string SfxVolumeKey = "sfxVolumeKey";
        private const string SfxEnabledKey = "sfxEnabledKey";
        private const string MusicEnabledKey = "musicEnabledKey";
        private const string UserDictionaryKey = "userDictionaryKey";

        public float MusicVolume
        {
            // Both volumes read 0 when never saved; the SfxVolume getter relies on Unity's own
            // default for GetFloat.
            get { return PlayerPrefs.GetFloat(MusicVolumeKey, 0f); }
            set { PlayerPrefs.SetFloat(MusicVolumeKey, value); }
        }

        public float SfxVolume
        {
            get { return PlayerPrefs.GetFloat(SfxVolumeKey); }
            set { PlayerPrefs.SetFloat(SfxVolumeKey, value); }
        }

        /// <summary>
        /// Booleans are stored as the text of bool.ToString, "True" or "False", and parsed back.
        /// The default is converted to the same text, so a missing key yields it. Example:
        /// SfxEnabled with no saved value reads "True" and returns true.
        /// </summary>
        private bool GetBool(string key, bool defaultValue)
        {
            return bool.Parse(PlayerPrefs.GetString(key, defaultValue.ToString()));
        }

        private void SetBool(string key, bool value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }

        public bool SfxEnabled
        {
            get { return this.GetBool(SfxEnabledKey, true); }
            set { this.SetBool(SfxEnabledKey, value); }
        }

        public bool MusicEnabled
        {
            get { return this.GetBool(MusicEnabledKey, true); }
            set { this.SetBool(MusicEnabledKey, value); }
        }

        public string UserDictionary
        {
            get { return PlayerPrefs.GetString(UserDictionaryKey); }
            set { PlayerPrefs.SetString(UserDictionaryKey, value); }
        }
    }
}
