/*
 * Bind receives the local player, the character events source and the character storage together,
 * while Unbind takes no arguments.
 */
using ShooterEngine.GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Interfaces
{
	public interface IAnalyticsBattleFinishEventsBinder
	{
		void Bind
		(
			IPlayer localPlayer,
			ICharacterEvents characterEvents,
			ICharactersStorage charactersStorage
		);

		void Unbind();
	}
}
