/*
 * Shows the lobby player's nickname and danger value. Both values, and the translator, arrive as
 * untyped payloads through binder listeners. The danger number is cached so that a Retranslate
 * event can re-render it with a label in the current language.
 */
#region namespaces

using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.GameCore.Lobby.PlayerInfo.Enums;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ShooterEngine.GameCore.Lobby.PlayerInfo.Views
{
	public class LobbyPlayerInfoView : MonoBehaviour, IView<ELobbyPlayerInfoLogicUnit>
	{
		#region Params
		
		[SerializeField] private Text _playerNicknameText;

		[SerializeField] private Text _playerDangerText;

		#endregion

		#region Class lifecycle
		
		private IBinder<ELobbyPlayerInfoLogicUnit> _binder;
		
		private ITranslator _translator;

		private int _danger;

		#endregion
		
		#region Properties
		
		/// <summary>
		/// The setter stores the number and rewrites the label. It needs a translator from
		/// SetTranslator before it is used.
		/// </summary>
		private int Danger
		{
			get => _danger;
			set
			{
				_danger = value;
				// For example, a value of 5 produces the translated RESPECT label followed by ":
				// 5".
				_playerDangerText.text = _translator.Get("RESPECT")+": "+value;
			}
		}
		
		#endregion
		
		#region IView

		public void BinderInitialize(IBinder<ELobbyPlayerInfoLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetNickname, SetNickname);
			_binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetDanger, SetDanger);
			_binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.SetTranslator, SetTranslator);
			_binder.AddListenerObject(ELobbyPlayerInfoLogicUnit.Retranslate, Retranslate);
		}

		#endregion
		
		#region Listeners

		private void SetNickname(object someObject)
		{
			_playerNicknameText.text = (string)someObject;
		}

		private void SetDanger(object someObject)
		{
			// The payload must be a boxed int, or the unboxing cast throws.
			Danger = (int)someObject;
		}

		private void SetTranslator(object someObject)
		{
			// The as-cast leaves _translator null if the payload is not an ITranslator.
			_translator = someObject as ITranslator;
		}

		private void Retranslate(object someObject)
		{
			// Reassigning the cached value re-runs the setter, which fetches the label again in
			// the current language.
			Danger = _danger;
		}

		#endregion

		#region OnDestroy

		public void OnDestroy()
		{
			if(_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}

		#endregion
	}

}
