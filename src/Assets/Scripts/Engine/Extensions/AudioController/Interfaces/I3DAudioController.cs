/*
 * Declares a disposable positional sound pool built from named AudioSource prefabs with a starting
 * count per sound. It lends and reclaims sources, plays one-shots at a world position, and
 * controls volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Extensions.AudioController.Interfaces
{
    public interface I3DAudioController : IDisposable
    {
        void Initialization(Func<float> getVolumeFunc, IDictionary<string, AudioSource> audioPrefabs, int startSourceCountForSound);
        AudioSource GetAudioSource(string soundName);
        void ReturnAudioSource(AudioSource audioSource);
        void PlayOneSound(string soundName, Vector3 position);
        void SetSoundsVolume(float volume);
        void StopAllSounds();
    }
}
