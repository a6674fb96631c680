/*
 * Shows the selected map's name, description and icon, and turns clicks on the left and right
 * buttons into binder events. Data arrives through binder listeners as untyped objects, and each
 * listener casts it to the type it expects. Nothing is wired until BinderInitialize is called.
 */
#region namespaces

using Engine.LBV.Interfaces;
using ShooterEngine.GameCore.Lobby.MapInfoDataProvider.Data;
using ShooterEngine.GameCore.Lobby.MapSelector.Enums;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ShooterEngine.GameCore.Lobby.MapSelector.Views
{
	public class MapSelectorControllerView : MonoBehaviour, IView<EMapSelectorLogicUnit>
	{
		#region Parameters

		[SerializeField] private Button _leftButton;

		[SerializeField] private Button _rightButton;

		[SerializeField] private Image _mapIcon;

		[SerializeField] private Text _mapNameText;

		[SerializeField] private Text _descriptionText;

		#endregion

		#region Class lifecycle

		private IBinder<EMapSelectorLogicUnit> _binder;

		#endregion

		#region IView

		/// <summary>
		/// Incoming data listeners are registered before the buttons are wired. Each button lambda
		/// reads _binder at click time and sends null as the payload.
		/// </summary>
		public void BinderInitialize(IBinder<EMapSelectorLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EMapSelectorLogicUnit.ShowMapInfo, ShowMapInfo);
			_binder.AddListenerObject(EMapSelectorLogicUnit.SetMapIcon, SetMapIcon);
			_leftButton.onClick.AddListener(() => { _binder.InvokeEvent(EMapSelectorLogicUnit.LeftButtonPress, null); });
			_rightButton.onClick.AddListener(() => { _binder.InvokeEvent(EMapSelectorLogicUnit.RightButtonPress, null); });
		}

		#endregion

		#region Listeners

		/// <summary>
		/// The payload must be a MapInfoData. Any other type makes the cast throw.
		/// </summary>
		private void ShowMapInfo(object someObject)
		{
			var mapInfoData = (MapInfoData)someObject;
			_mapNameText.text = mapInfoData.Name;
			_descriptionText.text = mapInfoData.Description;			
		}

		private void SetMapIcon(object someObject)
		{
			// The payload must be a Sprite.
			var mapIcon = (Sprite)someObject;
			_mapIcon.sprite = mapIcon;
		}

		#endregion

		#region OnDestroy

		/// <summary>
		/// Disposes the binder only if BinderInitialize ran.
		/// </summary>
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
