/*
 * Switches a game mode on or off, reads the state of one mode, and enumerates the enabled modes.
 */
using ShooterEngine.General.Enums;
using System.Collections.Generic;

namespace ShooterEngine.General.GameModeProvider.Interfaces
{
	public interface IGameModeProvider
	{
		void SetGameModeState(EGameMode gameMode, bool enable);
		bool GetGameModeState(EGameMode gameMode);
		IEnumerable<EGameMode> GetAllEnableMode();
	}
}
