/*
 * Load takes no arguments, and GetPlayerSettings hands the PlayerSettingsData to a callback
 * instead of returning it; the provider is disposable.
 */
using System;
using ShooterEngine.General.PlayerSettings.Data;

namespace ShooterEngine.General.PlayerSettings.Interfaces
{
	public interface IPlayerSettingsDataProvider:IDisposable
	{
		void Load();
		void GetPlayerSettings(Action<PlayerSettingsData>onLoaded);
	}
}
