/*
 * Receives old and new values for the nickname, language, server, controls, music volume and sound
 * volume, plus the current scene name, and exposes WasChanged and a string-to-object dictionary
 * from GetParameters. The two volumes are passed as floats and all other values as strings.
 */
using System.Collections.Generic;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsChangeSettingsController
	{
		bool WasChanged { get; }

		void ChangeNickname(string oldNick, string newNick);
		void ChangeLanguage(string oldLanguage, string newLanguage);
		void ChangeServer(string oldServer, string newServer);
		void ChangeControls(string oldControls, string newControls);
		void ChangeMusicVolume(float oldMusicVolume, float newMusicVolume);
		void ChangeSoundVolume(float oldSoundsVolume, float newSoundsVolume);
		void SetCurrentScene(string currentScene);

		Dictionary<string, object> GetParameters();
		void Clear();
	}
}
