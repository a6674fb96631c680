using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Polygon.SpawnPoints.Enums;
using Zenject;

namespace GameCore.Game.Polygon
{
    public class GameModeStatePolygon : IGameModeState
    {
        public GameModeStatePolygon(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView,
            IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView)
        {
        }

        public void Initialize(IPlayer localPlayer)
        {
        }

        public void CustomUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
        }
    }
}
