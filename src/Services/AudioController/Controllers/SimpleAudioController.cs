/*
 * Loads audio assets through the resource provider into name-keyed maps, then hands those maps and
 * a sound-volume getter to the optional 2D and 3D sub-controllers, while playing music itself on
 * one dedicated source. Initialize2DAudio creates that music source, so it must run before
 * PlayMusic or StopMusic. Music loudness is the global MusicVolume times the per-track volume
 * passed to PlayMusic. Sound volume and disposal are forwarded to whichever sub-controllers exist.
 */
using System.Collections.Generic;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
    public class SimpleAudioController : IAudioController
    {
        private readonly IUnityResourceProvider _resourceProvider;
        /// <summary>
        /// Keyed by asset name; a later load with the same name replaces the earlier clip, so clips
        /// from the common path override same-named ones.
        /// </summary>
        private readonly IDictionary<string, AudioClip> _audioClips;
        /// <summary>
        /// Keyed by the name of each prefab's clip, not by the prefab's own name.
        /// </summary>
        private readonly IDictionary<string, AudioSource> _audioPrefabs;
        private AudioSource _musicAudioSource;
        /// <summary>
        /// Per-track volume from the last PlayMusic call, kept so SetMusicVolume can rescale the
        /// playing track.
        /// </summary>
        private float _musicVolume;

        public SimpleAudioController(
            IUnityResourceProvider resourceProvider,
            I2DAudioController audioController2D,
            I3DAudioController audioController3D)
        {
            _resourceProvider = resourceProvider;
            AudioController2D = audioController2D;
            AudioController3D = audioController3D;

            _audioClips = new Dictionary<string, AudioClip>();
            _audioPrefabs = new Dictionary<string, AudioSource>();
        }

        public float MusicVolume { get; private set; }
        public float SoundsVolume { get; private set; }
        /// <summary>
        /// Reports 0 until Initialize2DAudio has created the music source.
        /// </summary>
        public float CurrentMusicVolume => _musicAudioSource != null ? _musicAudioSource.volume : 0;
        public I2DAudioController AudioController2D { get; }
        public I3DAudioController AudioController3D { get; }
        
        public void Initialize2DAudio(string soundsPath, int audioSourcesCount, string commonSoundsPath = "Sounds/Common")
        {
            LoadClips(soundsPath);
            LoadClips(commonSoundsPath);
            // A delegate rather than a value, so the sub-controller reads SoundsVolume as it is at
            // each call.
            AudioController2D?.Initialization(GetSoundVolume, _audioClips, audioSourcesCount);
            // Each call makes a new GameObject and the field points to the newest one.
            _musicAudioSource = new GameObject("Audio music source").AddComponent<AudioSource>();
            _musicAudioSource.playOnAwake = false;
        }

        public void Initialize3DAudio(string soundsPath, int startSourcesCount, string commonSoundsPath = "Sounds/Common")
        {
            LoadAudioPrefabs(soundsPath);
            LoadAudioPrefabs(commonSoundsPath);
            AudioController3D?.Initialization(GetSoundVolume, _audioPrefabs, startSourcesCount);
        }

        private float GetSoundVolume()
        {
            return SoundsVolume;
        }

        private void LoadClips(string path)
        {
            var audioClips = _resourceProvider.LoadAssets<AudioClip>(path);
            foreach (var clip in audioClips)
            {
                clip.LoadAudioData();
                _audioClips[clip.name] = clip;
            }
        }

        private void LoadAudioPrefabs(string path)
        {
            var loadedPrefabs = _resourceProvider.LoadAssets<GameObject>(path);
            foreach (var prefab in loadedPrefabs)
            {
                var source = prefab.GetComponent<AudioSource>();
                _audioPrefabs[source.clip.name] = source;
            }
        }

        public void SetMusicVolume(float volume)
        {
            MusicVolume = volume;
            if (_musicAudioSource != null)
            {
                // For example, MusicVolume 0.5 and track volume 0.8 give 0.4.
                _musicAudioSource.volume = MusicVolume * _musicVolume;
            }
        }

        public void SetSoundsVolume(float volume)
        {
            SoundsVolume = volume;
            AudioController2D?.SetSoundsVolume(volume);
            AudioController3D?.SetSoundsVolume(volume);
        }

        public void PlayMusic(string musicName, float volume = 1f, bool loop = true)
        {
            // Unknown names are ignored; music is looked up in the same clip map the 2D paths
            // filled.
            if (_audioClips.ContainsKey(musicName))
            {
                _musicVolume = volume;
                _musicAudioSource.clip = _audioClips[musicName];
                _musicAudioSource.volume = MusicVolume * volume;
                _musicAudioSource.loop = loop;
                _musicAudioSource.Play();
            }
        }

        public void StopMusic()
        {
            _musicAudioSource.Stop();
        }

        public void StopAllSounds()
        {
            AudioController2D?.StopAllSounds();
            AudioController3D?.StopAllSounds();
        }

        public void Dispose()
        {
            AudioController2D?.Dispose();
            AudioController3D?.Dispose();
        }
    }
}
