using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.EntitiesBuilders.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.SpawnPoints.Interfaces;
using ShooterEngine.General.Enums;
using Zenject;

namespace GameCore.Game.Deathmatch
{
    public class GameModeStateDeathmatch : IGameModeState
    {
        private readonly DiContainer _container;
        private IGameRoundController _gameRoundController;

        public GameModeStateDeathmatch(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView)
        {
            _container = container;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _gameRoundController.Initialize(EGameMode.Deathmatch);
            _container.Resolve<IWalkingCameraBuilder>().Build(localPlayer, _container.Resolve<ISpawnPointProviderPlayer>().GetRandomSpawnPoint(),
                () => _container.Resolve<IGameStartItems>().Award(localPlayer));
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
