/*
 * Applies the shared music and sound volumes to the audio controller when the lobby is built,
 * starts the lobby music, and re-applies both volumes whenever the shared data reports a change.
 * Dispose removes that subscription and is meant to follow Build.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using ShooterEngine.GameCore.Lobby.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class AudioControllerBuilder : IAudioControllerBuilder, IDisposable
    {
        private readonly IAudioController _audioController;
        private readonly SharedData _sharedData;

        public AudioControllerBuilder(IAudioController audioController, SharedData sharedData)
        {
            _audioController = audioController;
            _sharedData = sharedData;
        }

        public void Build()
        {
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
            _sharedData.OnChange += OnChangeSharedData;
            _audioController.PlayMusic("LobbyMusic", 0.5f, true);
        }

        private void OnChangeSharedData()
        {
            // Both volumes are re-read on every change because the event carries no detail of
            // which value changed.
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
        }

        public void Dispose()
        {
            _sharedData.OnChange -= OnChangeSharedData;
        }
    }
}
