/*
 * Play starts the assigned AudioSource; subclasses can override Play to add behaviour around it.
 */
using UnityEngine;

namespace Assets.Scripts.Scenes.Audio
{
    /// <summary>
    /// Plays one sound effect.
    /// </summary>
    public class SfxPlayerBase : MonoBehaviour
    {
        [SerializeField] private AudioSource _audioSource;

        public virtual void Play()
        {
            _audioSource.Play();
        }
    }
}
