/*
 * Builds a parachute controller for a character, with one CreateParachute overload for a bot and
 * another for the player.
 */
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories
{
    public interface IParachuteFactory
    {
        IParachuteController CreateParachute(IBot bot);
        IParachuteController CreateParachute(IPlayer player);
    }
}
