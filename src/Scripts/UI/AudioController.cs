/*
 * Sets the sound-effect and music volume parameters on an AudioMixer injected by Zenject, logging
 * each value before writing it.
 */
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace Assets.Scripts.UI
{
    public class AudioController
    {
        /// <summary>
        /// These names must match parameters exposed on the mixer asset; SetFloat changes nothing
        /// for a name the mixer does not expose.
        /// </summary>
        private const string SoundEffectParameterName = "sfxVolume";
        private const string MusicParameterName = "musicVolume";

        [SerializeField]
        private AudioMixer _mainMixer;

        [Inject]
        private void Inject(AudioMixer mainMixer)
        {
            _mainMixer = mainMixer;
        }

        public void SetSfxVolume(float value)
        {
            Debug.LogFormat("AudioController: setup sfx volume: {0}", value);
            _mainMixer.SetFloat(SoundEffectParameterName, value);
        }

        public void SetMusicVolume(float value)
        {
            Debug.LogFormat("AudioController: setup music volume: {0}", value);
            _mainMixer.SetFloat(MusicParameterName, value);
        }
    }
}
