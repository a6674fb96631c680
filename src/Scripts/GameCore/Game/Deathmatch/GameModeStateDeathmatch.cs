using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using Zenject;

namespace GameCore.Game.Deathmatch
{
    public class GameModeStateDeathmatch : IGameModeState
    {
        public GameModeStateDeathmatch(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView)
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
