/*
 * Pools AudioSource components for positioned sounds, copying settings from a prefab AudioSource
 * looked up by sound name, and adds a new source whenever no idle one is found. Initialization
 * sets the prefab table, volume callback and parent object and pre-creates the requested number of
 * sources, so it must precede other calls. GetOrCreateAudioSource is the shared path: it takes the
 * first non-playing free source or creates one, configures it from the prefab, and either lends it
 * out for GetAudioSource or leaves it in the free pool for PlayOneSound. ReturnAudioSource moves a
 * borrowed source back to the free pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.AudioController.Interfaces;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
    public class AudioController3D : I3DAudioController
    {
        /// <summary>
        /// Keyed by sound name; each prefab's clip, volume and 3D settings are copied onto a pooled
        /// source instead of the prefab being played.
        /// </summary>
        private IDictionary<string, AudioSource> _audioPrefabs;
        private IList<AudioSource> _audioSources;
        private IList<AudioSource> _gettedSources;
        private GameObject _soundObjectsParent;
        /// <summary>
        /// Read during configuration to scale each prefab's volume.
        /// </summary>
        private Func<float> _getVolumeFunc;

        public AudioController3D()
        {
            _audioSources = new List<AudioSource>();
            _gettedSources = new List<AudioSource>();
        }

        public void Initialization(Func<float> getVolumeFunc, IDictionary<string, AudioSource> audioPrefabs, int startSourceCountForSound)
        {
            _audioPrefabs = audioPrefabs;
            _getVolumeFunc = getVolumeFunc;
            _soundObjectsParent = new GameObject("3D Audio sources");

            for (var i = 0; i < startSourceCountForSound; i++)
            {
                var source = CreateAudioSource();
                _audioSources.Add(source);
            }
        }

        public AudioSource GetAudioSource(string soundName)
        {
            return GetOrCreateAudioSource(soundName, true);
        }

        /// <summary>
        /// With removeFromStorage true the source is lent out by moving it to the borrowed list;
        /// with false it stays in the free pool, which is also where a newly created source is
        /// added.
        /// </summary>
        private AudioSource GetOrCreateAudioSource(string soundName, bool removeFromStorage)
        {
            if (_audioPrefabs.ContainsKey(soundName))
            {
                // Only sources that are not playing qualify, so a one-shot still sounding is never
                // reconfigured.
                var source = _audioSources.FirstOrDefault(s => !s.isPlaying);
                if (source != null)
                {
                    var gettedSource = ConfigureAudioSource(source, _audioPrefabs[soundName]);
                    if (removeFromStorage)
                    {
                        _audioSources.Remove(source);
                        _gettedSources.Add(gettedSource);
                    }
                    return gettedSource;
                }
                
                // When no free source is idle the pool grows by one, so for a known sound name
                // this path does not return null.
                var newSource = CreateAudioSource();
                if (removeFromStorage)
                {
                    _gettedSources.Add(newSource);
                    return ConfigureAudioSource(newSource, _audioPrefabs[soundName]);
                }
                _audioSources.Add(newSource);
                return ConfigureAudioSource(newSource, _audioPrefabs[soundName]);
            }
            // An unknown sound name logs an error and yields null, which PlayOneSound checks
            // before use.
            Debug.LogError($"Warning. Audio 3D source for {soundName} - not found");
            return null;
        }

        private AudioSource ConfigureAudioSource(AudioSource source, AudioSource prefabSource)
        {
            // A prefab volume of 0.6 with a callback value of 0.5 gives 0.3.
            source.volume = prefabSource.volume * _getVolumeFunc();
            source.clip = prefabSource.clip;
            source.loop = prefabSource.loop;
            source.priority = prefabSource.priority;
            source.pitch = prefabSource.pitch;
            source.panStereo = prefabSource.panStereo;
            source.spatialBlend = prefabSource.spatialBlend;
            source.reverbZoneMix = prefabSource.reverbZoneMix;
            source.dopplerLevel = prefabSource.dopplerLevel;
            source.spread = prefabSource.spread;
            source.rolloffMode = prefabSource.rolloffMode;
            source.minDistance = prefabSource.minDistance;
            source.maxDistance = prefabSource.maxDistance;
            // The custom rolloff curve is copied as well; it applies when the copied rolloffMode
            // is Custom.
            var curve = prefabSource.GetCustomCurve(AudioSourceCurveType.CustomRolloff);
            source.SetCustomCurve(AudioSourceCurveType.CustomRolloff, curve);
            return source;
        }

        /// <summary>
        /// Each new source is parented under the shared object; the caller decides whether it goes
        /// to the free or borrowed list.
        /// </summary>
        private AudioSource CreateAudioSource()
        {
            var newSourceGameObject = new GameObject("audio source");
            var newAudioSource = newSourceGameObject.AddComponent<AudioSource>();
            newAudioSource.transform.SetParent(_soundObjectsParent.transform);
            return newAudioSource;
        }

        /// <summary>
        /// Clears the clip, stops and reparents the source, then adds it to the free pool; position
        /// and other settings stay until the next configuration overwrites them. Null is ignored.
        /// </summary>
        public void ReturnAudioSource(AudioSource audioSource)
        {
            if (audioSource != null)
            {
                audioSource.clip = null;
                audioSource.Stop();
                audioSource.transform.SetParent(_soundObjectsParent.transform);
                _audioSources.Add(audioSource);

                if (_gettedSources.Contains(audioSource))
                {
                    _gettedSources.Remove(audioSource);
                }
            }
        }

        public void PlayOneSound(string soundName, Vector3 position)
        {
            var source = GetOrCreateAudioSource(soundName, false);
            if (source != null)
            {
                // The source is moved to the requested world position before playing and stays in
                // the free pool, so while it plays the next call picks a different idle source.
                source.transform.position = position;
                source.PlayOneShot(source.clip);
            }
        }

        public void SetSoundsVolume(float volume)
        {
            foreach (var source in _gettedSources)
            {
                // Matches a source to its prefab by clip name, so only sources whose clip name
                // equals a table key are changed; a prefab volume of 0.6 and an argument of 0.5
                // give 0.3.
                if (source != null && _audioPrefabs.ContainsKey(source.clip.name))
                {
                    source.volume = _audioPrefabs[source.clip.name].volume * volume;
                }
            }
        }

        /// <summary>
        /// Stops only free-pool sources; borrowed sources keep playing.
        /// </summary>
        public void StopAllSounds()
        {
            foreach (var source in _audioSources)
            {
                source.Stop();
            }
        }

        /// <summary>
        /// Destroys only free-pool sources, then clears both lists and the prefab table, which is
        /// the same dictionary instance passed to Initialization.
        /// </summary>
        public void Dispose()
        {
            if (_audioSources == null) return;

            foreach (var source in _audioSources)
            {
                UnityEngine.Object.Destroy(source.gameObject);
            }

            _gettedSources?.Clear();
            _audioPrefabs?.Clear();
            _audioSources?.Clear();
        }
    }
}
