/*
 * Sets up game audio from shared settings. Build initializes 2D and 3D audio from the game and
 * common sound folders, applies the stored music and sound volumes and starts the game music. From
 * then on it keeps the volumes in step with SharedData changes until Dispose unsubscribes.
 */
using Engine.Extensions.AudioController.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Shared;

namespace ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Builders
{
	public class AudioControllerBuilder : IAudioControllerBuilder, System.IDisposable
	{
		private readonly IAudioController _audioController;
		private readonly SharedData _sharedData;
		
		//Zenject constructor
		public AudioControllerBuilder(IAudioController audioController, SharedData sharedData)
		{
			_audioController = audioController;
			_sharedData = sharedData;
		}
		
		public void Build()
		{
			_audioController.Initialize2DAudio("Sounds/Game", 20, "Sounds/Common");
			_audioController.Initialize3DAudio("Sounds/Game", 50, "Sounds/Common");
			
			_audioController.SetMusicVolume(_sharedData.MusicVolume);
			_audioController.SetSoundsVolume(_sharedData.SoundVolume);
			
			_audioController.PlayMusic("GameMusic", 0.5f, true);

			// The handler is subscribed only after the first volumes are set, so it covers later
			// changes; Dispose removes it.
			_sharedData.OnChange += OnChangeSharedData;
		}

		private void OnChangeSharedData()
		{
			_audioController.SetMusicVolume(_sharedData.MusicVolume);
			_audioController.SetSoundsVolume(_sharedData.SoundVolume);
		}

		public void Dispose()
		{
			_sharedData.OnChange -= OnChangeSharedData;
		}
	}
}
