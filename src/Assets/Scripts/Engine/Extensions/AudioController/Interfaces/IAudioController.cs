/*
 * Groups a 2D and a 3D audio controller, each set up from a resource path with Sounds/Common as
 * the default shared path, plus music playback and separate music and sound volumes.
 */
namespace Engine.Extensions.AudioController.Interfaces
{
    public interface IAudioController
    {
        I2DAudioController AudioController2D { get; }
        I3DAudioController AudioController3D { get; }

        void Initialize2DAudio(string soundsPath, int audioSourcesCount, string commonSoundsPath = "Sounds/Common");
        void Initialize3DAudio(string soundsPath, int startSourcesCount, string commonSoundsPath = "Sounds/Common");
        void SetMusicVolume(float volume);
        void SetSoundsVolume(float volume);
        void PlayMusic(string musicName, float volume = 1f, bool loop = true);
    }
}
