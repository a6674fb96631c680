using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using ShooterEngine.GameCore.Game.Common.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.AidKits.Enums;
using ShooterEngine.GameCore.Game.Survival.DeathArea.Enums;
using Zenject;

namespace GameCore.Game.Survival
{
    public class GameModeStateSurvival : IGameModeState
    {
        public GameModeStateSurvival(DiContainer container, IView<EDeathAreaLogicUnit> deathAreaView,
            IView<EPlayerInfoLogicUnit> playerInfoView, IView<EAidsControllerLogicUnit> aidKitsView)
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
