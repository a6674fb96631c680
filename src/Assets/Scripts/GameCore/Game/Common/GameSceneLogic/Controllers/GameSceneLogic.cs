/*
 * Handles leaving the game scene. The view's exit button opens a confirmation message box. On yes,
 * a battle-finish analytics event with reason Leave is sent, then ExitGame locks input, unlocks
 * the cursor and raises OnExit for the handlers that GameSceneBuilder subscribed. Quitting the
 * application sends the same event with reason CloseGame, and constructing the logic locks the
 * cursor.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Enums;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.MessageBox.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Enums;
using ShooterEngine.GameCore.Game.Common.GameSceneLogic.Interfaces;
using ShooterEngine.GameCore.Game.Common.InputController.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.GameSceneLogic.Controllers
{
    public class GameSceneLogic : IGameSceneLogic, ILogic<EGameSceneLogicUnit>, IApplicationQuitListener
    {
        public event Action OnExit;

        private readonly IMessageBox _messageBox;
        private readonly IInputController _inputController;
        private readonly ITranslator _translator;
        private readonly IAnalyticsEvents _analyticsEvents;

        public GameSceneLogic(IMessageBox messageBox, IInputController inputController, ITranslator translator, IAnalyticsEvents analyticsEvents)
        {
            _messageBox = messageBox;
            _inputController = inputController;
            _translator = translator;
            _analyticsEvents = analyticsEvents;

            _inputController.SetCursorLockState(true);
        }

        public void BinderInitialize(IBinder<EGameSceneLogicUnit> binder)
        {
            // The event payload is ignored; any press opens the confirmation.
            binder.AddListenerObject(EGameSceneLogicUnit.ExitButtonPress, o => RequestExitGame());
        }

        public void RequestExitGame()
        {
            _messageBox.ShowRequestMessage(_translator.Get("WARNING"), _translator.Get("QUESTION_LEAVE_ROOM"),
            leaveResponse =>
            {
                // Declining does nothing, so the player stays in the room.
                if (leaveResponse)
                {
                    SendAnalyticsBattleFinish(EBattleFinishReason.Leave);
                    ExitGame();
                }
            }, _translator.Get("OK"), _translator.Get("CANCEL"));
        }

        public void ExitGame()
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            // Clearing OnExit after invoking it means a repeated ExitGame call runs no exit
            // handlers.
            OnExit?.Invoke();
            OnExit = null;
        }

        public void OnApplicationQuit()
        {
            SendAnalyticsBattleFinish(EBattleFinishReason.CloseGame);
        }

        private void SendAnalyticsBattleFinish(EBattleFinishReason finishReason)
        {
            // Sent with NoResult and zero for both numeric values.
            _analyticsEvents.SendEventBattleFinish(finishReason, EBattleFinishPlayerResult.NoResult, 0, 0);
        }
    }
}
