/*
 * Creates a bare player from a character model built from the nickname and two fixed values of
 * 100, new network, avatar and weapon containers, and an empty inventory from the inventory
 * factory. The result is neither wired nor stored; PlayerBuilder completes it.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Containers;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Characters.Player.Controller.Factories
{
    public class PlayerFactory : IPlayerFactory
    {
        private readonly IInventoryFactory _inventoryFactory;

        public PlayerFactory(
            IInventoryFactory inventoryFactory)
        {
            _inventoryFactory = inventoryFactory;
        }

        public IPlayer CreatePlayer(string nickname, bool isLocal)
        {
            CharacterModel characterModel = new CharacterModel(nickname, 100, 100);
            // isLocal goes to both the player and its network container.
            Player characterController = new Player(
                isLocal,
                characterModel,
                new NetworkContainer(isLocal),
                new AvatarsContainer(),
                new WeaponsContainer(),
                _inventoryFactory.CreateEmptyInventory()
            );

            return characterController;
        }
    }
}
