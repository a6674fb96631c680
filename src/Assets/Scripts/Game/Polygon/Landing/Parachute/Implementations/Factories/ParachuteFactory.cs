/*
 * Builds a parachute for a bot or a player. Both public overloads lead to one private method,
 * which creates a ParachuteController for the character and passes it a new ParachuteView added to
 * the character's AvatarTransformPoints object, so each call adds another view component.
 */
using Engine.LBV.Controllers;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Views;

namespace ShooterEngine.GameCore.Game.Survival.Landing.Parachute.Implementations.Factories
{
    public class ParachuteFactory : IParachuteFactory
    {
        public IParachuteController CreateParachute(IBot bot)
        {
            // The cast selects the private ICharacter overload; without it the call would resolve
            // to this same method again.
            return CreateParachute((ICharacter)bot);
        }

        public IParachuteController CreateParachute(IPlayer player)
        {
            return CreateParachute((ICharacter)player);
        }

        private static IParachuteController CreateParachute(ICharacter character)
        {
            var parachuteController = new ParachuteController(character);
            parachuteController.Bind(character.AvatarTransformPoints.gameObject.AddComponent<ParachuteView>());
            return parachuteController;
        }
    }
}
