/*
 * Drives the room-creation window. The player picks Deathmatch or Survival and requests a room,
 * and the chosen room name and mode are passed to a registered callback. User actions arrive as
 * binder events, and results leave as binder events that set texts and button states. The mode is
 * kept in _gameMode between calls and starts as Deathmatch. Lobby state updates enable or disable
 * the inputs, language changes trigger a re-translate event, and the close button advances the
 * window FSM to the room selector.
 */
#region namespaces

using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;
using ShooterEngine.GameCore.Lobby.RoomCreator.Enums;
using ShooterEngine.GameCore.Lobby.RoomCreator.Interfaces;
using ShooterEngine.General.Enums;

#endregion

namespace ShooterEngine.GameCore.Lobby.RoomCreator.Controllers
{
	public class RoomCreatorController : IRoomCreatorController, ILogic<ERoomCreatorLogicUnit>, IWindow, IDisposable
	{
		#region Constants

		private const string ClickSound = "click";

		#endregion

		#region Resources & Fields
		
		private readonly IStateController<ELobbyState> _stateController;

		private readonly IAudioController _audioController;

		private readonly IWindowFSM<ELobbyWindowType> _windowFsm;

		private readonly ITranslator _translator;

		private IBinder<ERoomCreatorLogicUnit> _binder;

		/// <summary>
		/// Set through SetOnCreateRoom. Until then it is null, and a create request only plays the
		/// click sound.
		/// </summary>
		private Action<string, EGameMode> _callback;

		private EGameMode _gameMode;

		#endregion

		#region Class lifecycle

		public RoomCreatorController(IStateController<ELobbyState> stateController, 
		 IAudioController audioController, IWindowFSM<ELobbyWindowType> windowFsm,
		 ITranslator translator)
		{
			_stateController = stateController;
			_audioController = audioController;
			_windowFsm = windowFsm;
			_translator = translator;

			// This default is what CreateRoom and Show use until the player picks another mode.
			_gameMode = EGameMode.Deathmatch;

			_translator.OnLanguageChange += OnLanguageChange;
		}

		#endregion

		#region ILogic

		public void BinderInitialize(IBinder<ERoomCreatorLogicUnit> binder)
		{
			_binder = binder;

			// The translator is sent to the view before any listener is registered.
			_binder.InvokeEvent(ERoomCreatorLogicUnit.SetTranslator, _translator);

			_binder.AddListenerObject(ERoomCreatorLogicUnit.CreateRoomButtonPressed, CreateRoom);
			_binder.AddListenerObject(ERoomCreatorLogicUnit.CloseButtonPressed, ShowNextWindow);

			// Both mode buttons play the click sound first, then switch the mode, which updates
			// the mode text and both button states.
			_binder.AddListenerObject(ERoomCreatorLogicUnit.DeathmatchButtonPressed, (someObject) =>
				{
					_audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
					SetGameMode(EGameMode.Deathmatch);
				});

			_binder.AddListenerObject(ERoomCreatorLogicUnit.SurvivalButtonPressed, (someObject) =>
				{
					_audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
					SetGameMode(EGameMode.Survival);
				});

			// Every lobby state update sets the create button, the input field and both mode
			// buttons together. They are enabled only in ELobbyState.Normal and disabled in any
			// other state. This can re-enable the button for the mode already chosen, which
			// SetGameModeButtonsStates otherwise keeps disabled.
			_stateController.Subscribe((lobbyState) =>
				{
					_binder.InvokeEvent(ERoomCreatorLogicUnit.CreateRoomButtonSetState, lobbyState == ELobbyState.Normal);
					_binder.InvokeEvent(ERoomCreatorLogicUnit.InputFieldSetState, lobbyState == ELobbyState.Normal);
					_binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, lobbyState == ELobbyState.Normal);
					_binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, lobbyState == ELobbyState.Normal);
				});
		}

		#endregion

		#region Private methods

		private void SetGameMode(EGameMode gameMode)
		{
			_gameMode = gameMode;

			// The label is the enum name. For example, EGameMode.Survival gives "Survival".
			_binder.InvokeEvent(ERoomCreatorLogicUnit.SetCurrentModeText, gameMode.ToString());
			SetGameModeButtonsStates(_gameMode);
		}

		private void SetGameModeButtonsStates(EGameMode gameMode)
		{
			// The selected mode's button is disabled and the other is enabled, so the only mode
			// button the player can press is the one that switches. For a mode other than these
			// two, no state is sent. The branch reads the field, not the parameter.
			if(_gameMode == EGameMode.Deathmatch)
			{
				_binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, false);
				_binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, true);
			}
			else
			{
				if(_gameMode == EGameMode.Survival)
				{
					_binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, true);
					_binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, false);	
				}
			}
		}

		private void CreateRoom(object someObject)
		{
			// The payload must be a string. A different type makes the cast throw.
			var roomName = (string)someObject;

			if(_callback != null)
			{
				_callback(roomName, _gameMode);
			}

			// The click sound plays after the callback, so it does not play if the callback
			// throws.
			_audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
		}

		private void OnLanguageChange()
		{
			_binder.InvokeEvent(ERoomCreatorLogicUnit.Retranslate, null);
		}

		#endregion

		#region IRoomCreatorController

		/// <summary>
		/// A later call replaces the earlier callback, so only one receiver is kept.
		/// </summary>
		public void SetOnCreateRoom(Action<string, EGameMode> callback)
		{
			_callback = callback;
		}

		#endregion

		#region IWindow

		public void Show()
		{
			_binder.InvokeEvent(ERoomCreatorLogicUnit.ShowWindow, null);
			// Reapplies the mode button states each time the window opens so they match _gameMode.
			SetGameModeButtonsStates(_gameMode);
		}

		public void Close()
		{
			_binder.InvokeEvent(ERoomCreatorLogicUnit.CloseWindow, null);
		}

		/// <summary>
		/// The close button does not call Close. It plays the click sound and advances the window
		/// FSM to the room selector.
		/// </summary>
		private void ShowNextWindow(object someObject)
		{
			_audioController.AudioController2D.PlayOneSound(ClickSound, 1f);
			_windowFsm.Advance(ELobbyWindowType.RoomSelectorWindow);
		}

		#endregion
		#region OnDestroy

		/// <summary>
		/// Removes the language subscription made in the constructor. The lobby-state subscription
		/// from BinderInitialize is not removed here.
		/// </summary>
		public void Dispose()
		{
			_translator.OnLanguageChange -= OnLanguageChange;
		}

		#endregion
	}
}
