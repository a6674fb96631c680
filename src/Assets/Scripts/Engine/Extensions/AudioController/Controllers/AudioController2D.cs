/*
 * Pools a fixed number of AudioSource components, created once under a shared parent object, to
 * play named clips without a position. Initialization must run before any other call, since it
 * sets the clip table, the volume callback and the parent. A caller either borrows a source with
 * GetAudioSource, which moves it from the free list to the borrowed list until ReturnAudioSource
 * resets it and moves it back, or fires a clip with PlayOneSound, which plays on an idle free
 * source without lending it out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.AudioController.Interfaces;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
    public class AudioController2D : I2DAudioController
    {
        /// <summary>
        /// Invoked each time a source is configured, so the current volume is read on every call
        /// rather than cached.
        /// </summary>
        private Func<float> _getVolumeFunc;
        private IDictionary<string, AudioClip> _clips;
        /// <summary>
        /// Free pool; a source here may still be playing a one-shot, so lookups take the first one
        /// that is not playing.
        /// </summary>
        private IList<AudioSource> _audioSources;
        /// <summary>
        /// Sources lent out by GetAudioSource; SetSoundsVolume adjusts only these.
        /// </summary>
        private IList<AudioSource> _gettedSources;
        private GameObject _soundObjectsParent;

        public AudioController2D()
        {
            _audioSources = new List<AudioSource>();
            _gettedSources = new List<AudioSource>();
        }

        public void Initialization(Func<float> getVolumeFunc, IDictionary<string, AudioClip> clips, int audioSourceCount)
        {
            _getVolumeFunc = getVolumeFunc;
            _clips = clips;
            _soundObjectsParent = new GameObject("2D Audio sources");
            
            for (var i = 0; i < audioSourceCount; i++)
            {
                var soundGameObject = new GameObject("audio source");
                var audioSource = soundGameObject.AddComponent<AudioSource>();
                // Keeps the new sources silent until a clip is assigned and played.
                audioSource.playOnAwake = false;
                audioSource.transform.SetParent(_soundObjectsParent.transform);
                _audioSources.Add(audioSource);
            }
        }

        public AudioSource GetAudioSource(string soundName, float volume = 1)
        {
            if (_clips.ContainsKey(soundName))
            {
                // Example: with 3 free sources where the first is playing, the second is picked.
                // The pool never grows, so when every source is busy the call logs an error and
                // returns null.
                var source = _audioSources.FirstOrDefault(s => !s.isPlaying);
                if (source != null)
                {
                    // A callback value of 0.5 with a volume argument of 0.8 gives 0.4.
                    source.volume = _getVolumeFunc.Invoke() * volume;
                    source.clip = _clips[soundName];
                    // The source leaves the free pool so PlayOneSound and later lookups cannot
                    // reuse it while the caller holds it.
                    _audioSources.Remove(source);
                    _gettedSources.Add(source);
                    return source;
                }
                Debug.LogError("Warning. Free 2D audio source - not found");
            }
            else
            {
                Debug.LogError($"Warning. Audio clip {soundName} - not found");
            }

            return null;
        }

        /// <summary>
        /// Resets loop, clip, parent, position and rolloff so the source goes back in a default
        /// state; null is ignored. The add happens before the borrowed-list check, so any source
        /// passed in joins the free pool.
        /// </summary>
        public void ReturnAudioSource(AudioSource audioSource)
        {
            if (audioSource != null)
            {
                audioSource.Stop();
                audioSource.loop = false;
                audioSource.clip = null;
                audioSource.transform.SetParent(_soundObjectsParent.transform);
                audioSource.transform.position = Vector3.zero;
                audioSource.rolloffMode = AudioRolloffMode.Logarithmic;
                _audioSources.Add(audioSource);

                if (_gettedSources.Contains(audioSource))
                {
                    _gettedSources.Remove(audioSource);
                }
            }
        }

        public void PlayOneSound(string soundName, float volume = 1)
        {
            if (_clips.ContainsKey(soundName))
            {
                // Unlike GetAudioSource, the source stays in the free pool; while PlayOneShot
                // runs, later lookups skip it.
                var source = _audioSources.FirstOrDefault(s => !s.isPlaying);
                if (source != null)
                {
                    source.volume = _getVolumeFunc.Invoke() * volume;
                    source.PlayOneShot(_clips[soundName]);
                }
                else
                {
                    Debug.LogError("Warning. Free 2D audio source not found");
                }
            }
            else
            {
                Debug.LogError($"Warning. Audio clip {soundName} - not found");
            }
        }

        /// <summary>
        /// Assigns the value as given, without the callback, and leaves free sources unchanged.
        /// </summary>
        public void SetSoundsVolume(float volume)
        {
            foreach (var source in _gettedSources)
            {
                source.volume = volume;
            }
        }

        /// <summary>
        /// Stops only free-pool sources, one-shots included; borrowed sources keep playing.
        /// </summary>
        public void StopAllSounds()
        {
            foreach (var source in _audioSources)
            {
                source.Stop();
            }
        }

        /// <summary>
        /// Destroys the GameObjects of free-pool sources, then empties both lists.
        /// </summary>
        public void Dispose()
        {
            foreach (var source in _audioSources)
            {
                UnityEngine.Object.Destroy(source.gameObject);
            }

            _gettedSources?.Clear();
            _audioSources?.Clear();
        }
    }
}
