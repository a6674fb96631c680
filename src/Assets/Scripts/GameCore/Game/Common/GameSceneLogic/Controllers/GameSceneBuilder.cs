/*
 * Sets up the scene exit sequence: it resolves the HUD, input, round controller, scene logic and
 * window state machine from the Zenject container and subscribes a handler to the scene logic's
 * OnExit.
 */
using Engine.Extensions.WindowFSM.Interfaces;
using ShooterEngine.GameCore.Game.Common.Enums;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;
using Zenject;

namespace ShooterEngine.GameCore.Game.Common.GameSceneLogic.Controllers
{
    public class GameSceneBuilder : IGameSceneBuilder
    {
        private readonly DiContainer _container;

        public GameSceneBuilder(DiContainer container)
        {
            _container = container;
        }

        public void Build()
        {
            IHudController hudController = _container.Resolve<IHudController>();
            IInputController inputController = _container.Resolve<IInputController>();
            IGameRoundController gameRoundController = _container.Resolve<IGameRoundController>();
            IGameSceneLogic gameSceneLogic = _container.Resolve<IGameSceneLogic>();
            IWindowFSM<EGameWindowType> windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();

            // On exit, the window machine moves to NothingWindow, the round controller returns its
            // audio sources and clears its timer listeners, the HUD root is deactivated and the
            // cursor is unlocked; each Build call adds another handler.
            gameSceneLogic.OnExit += () =>
            {
                windowFsm.Advance(EGameWindowType.NothingWindow);

                gameRoundController.Dispose();

                hudController.DeactivateHudRoot();

                inputController.SetCursorLockState(false);
            };
        }
    }
}
