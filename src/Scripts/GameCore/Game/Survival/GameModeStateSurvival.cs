using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Enums;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Interfaces;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using ShooterEngine.GameCore.Game.Survival.Operations.Implementations;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.General.Enums;
using Zenject;

namespace GameCore.Game.Survival
{
    public class GameModeStateSurvival : IGameModeState
    {
        private readonly DiContainer _container;
        private readonly IView<EAidsControllerLogicUnit> _aidKitsView;
        private IGameRoundController _gameRoundController;
        private IInventoryOperationsSurvival _inventoryOperations;

        public GameModeStateSurvival(DiContainer container, IView<EDeathAreaLogicUnit> deathAreaView,
            IView<EPlayerInfoLogicUnit> playerInfoView, IView<EAidsControllerLogicUnit> aidKitsView)
        {
            _container = container;
            _aidKitsView = aidKitsView;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _gameRoundController.Initialize(EGameMode.Survival);
            _container.Resolve<IAidKitsController>().Bind(_aidKitsView);
            _inventoryOperations = new InventoryOperationsSurvival(_container);
            _inventoryOperations.Initialize(localPlayer);
            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, _container.Resolve<ISpawnPointProviderPlayer>().GetRandomSpawnPoint(), SubscribeItemsButtons);
        }

        private void SubscribeItemsButtons()
        {
            IInputController inputController = _container.Resolve<IInputController>();
            inputController.SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            inputController.SubscribeButtons(EInputEvents.AidKitButton, _inventoryOperations.TryToUseAidKit);
        }

        public void CustomUpdate(float deltaTime)
        {
            _gameRoundController.CustomUpdate(deltaTime);
            _inventoryOperations.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            _inventoryOperations?.Dispose();
        }
    }
}
