/*
 * Pushes the player's nickname and danger value from shared data to the lobby player view through
 * a binder. It also tells the view to re-translate when the language changes. The constructor
 * subscribes to the shared-data and language events, so BinderInitialize must be called before
 * either event fires. Dispose removes both subscriptions.
 */
#region namespaces

using System;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Network.Interfaces;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Enums;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Interfaces;
using ShooterEngine.GameCore.Shared;

#endregion

namespace ShooterEngine.GameCore.Lobby.PlayerInfo.Controllers
{
	public class LobbyPlayerInfoController : ILobbyPlayerInfo, ILogic<ELobbyPlayerInfoLogicUnit>, IDisposable
	{
		#region Resources & Fields

		private readonly SharedData _sharedData;

		private readonly ITranslator _translator;

		private readonly INetworkConnector _networkConnector;
		
		private IBinder<ELobbyPlayerInfoLogicUnit> _binder;

		#endregion

		#region Class lifecycle

		public LobbyPlayerInfoController(SharedData sharedData, ITranslator translator, INetworkConnector networkConnector)
		{
			_sharedData = sharedData;
			_translator = translator;
			_networkConnector = networkConnector;
			_sharedData.OnChange += OnSharedDataChange;
			_translator.OnLanguageChange += OnLanguageChange;
		}

		#endregion

		#region ILogic

		public void BinderInitialize(IBinder<ELobbyPlayerInfoLogicUnit> binder)
		{
			_binder = binder;
			// The translator itself is passed to the view, which uses it to build its danger
			// label.
			_binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetTranslator, _translator);
		}

		#endregion

		#region Private methods
		
		/// <summary>
		/// On every shared-data change, the nickname goes both to the view and to the network
		/// connector. The public danger value then goes to the view.
		/// </summary>
		private void OnSharedDataChange()
		{
			SetNickname(_sharedData.PlayerNickname);
			_networkConnector.SetNickname(_sharedData.PlayerNickname);
			SetDanger(_sharedData.PlayerDangerPublic);
		}

		private void OnLanguageChange()
		{
			_binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.Retranslate, null);
		}

		#endregion

		public void SetNickname(string nickname)
		{
			// The value sent is read from _sharedData.PlayerNickname, not from the nickname
			// parameter.
			_binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetNickname, _sharedData.PlayerNickname);
		}

		public void SetDanger(int danger)
		{
			_binder.InvokeEvent(ELobbyPlayerInfoLogicUnit.SetDanger, danger);
		}

		#region Destructor

		/// <summary>
		/// Unsubscribes both handlers added in the constructor, so the shared data and translator
		/// stop calling into this instance.
		/// </summary>
		public void Dispose()
		{
			_sharedData.OnChange -= OnSharedDataChange;
			_translator.OnLanguageChange -= OnLanguageChange;
		}

		#endregion
	}
}
