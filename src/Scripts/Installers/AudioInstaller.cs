/*
 * Exposes the inspector-assigned mixer and two mixer groups to injection, and builds the
 * AudioController singleton eagerly when the container starts.
 */
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace Assets.Scripts.Installers
{
	public class AudioInstaller : MonoInstaller
	{
		[SerializeField] private AudioMixer _masterMixer = null;
		[SerializeField] private AudioMixerGroup _sfxGroup = null;
		[SerializeField] private AudioMixerGroup _musicGroup = null;
		public override void InstallBindings()
		{
			Container.Bind<AudioController>().AsSingle().NonLazy();

			Container.Bind<AudioMixer>().FromInstance(_masterMixer);
			// Both groups share the AudioMixerGroup type, so consumers must inject with the
			// matching id, "sfxGroup" or "musicGroup", to get the right one.
			Container.Bind<AudioMixerGroup>().WithId("sfxGroup").FromInstance(_sfxGroup);
			Container.Bind<AudioMixerGroup>().WithId("musicGroup").FromInstance(_musicGroup);
		}
	}
}
