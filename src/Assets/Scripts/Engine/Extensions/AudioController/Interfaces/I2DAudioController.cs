/*
 * Declares a disposable 2D sound pool set up from a volume getter, named clips and a source count.
 * It lends AudioSources by sound name, takes them back, plays one-shots and sets or stops all
 * sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Extensions.AudioController.Interfaces
{
    public interface I2DAudioController : IDisposable
    {
        void Initialization(Func<float> getVolumeFunc, IDictionary<string, AudioClip> clips, int audioSourceCount);
        AudioSource GetAudioSource(string soundName, float volume = 1);
        void ReturnAudioSource(AudioSource audioSource);
        void PlayOneSound(string soundName, float volume = 1);
        void SetSoundsVolume(float volume);
        void StopAllSounds();
    }
}
