using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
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
        private IGameRoundController _gameRoundController;

        public GameModeStateSurvival(DiContainer container, IView<EDeathAreaLogicUnit> deathAreaView,
            IView<EPlayerInfoLogicUnit> playerInfoView, IView<EAidsControllerLogicUnit> aidKitsView)
        {
            _container = container;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _gameRoundController.Initialize(EGameMode.Survival);
            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, _container.Resolve<ISpawnPointProviderPlayer>().GetRandomSpawnPoint());
        }

        public void CustomUpdate(float deltaTime)
        {
            _gameRoundController.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
        }
    }
}
