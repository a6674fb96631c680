/*
 * Acts as the shop skins screen on the view side of a binder. Logic units sent through the binder
 * open or close the panel, reparent skin cards and the skin model under their containers, and
 * toggle the restore button. Button clicks go the other way as events with no payload.
 * BinderInitialize must run before any of this works, and OnDestroy disposes the binder if one was
 * set.
 */
using Engine.LBV.Interfaces;
using Photon;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Enums;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Views
{
	public class ShopSkinsView : Photon.MonoBehaviour, IView<EShopSkinsLogicUnit>
	{
		[SerializeField] private CanvasGroup _canvasGroup;

		[SerializeField] private Button _restoreButton;

		[SerializeField] private Button _openBankButton;

		[SerializeField] private Button _closeBankButton;

		[SerializeField] private Transform _skinsParent;

		[SerializeField] private Transform _skinModelParent;
		
		private IBinder<EShopSkinsLogicUnit> _binder;

		public void BinderInitialize(IBinder<EShopSkinsLogicUnit> binder)
		{
			_binder = binder;

			_binder.AddListenerObject(EShopSkinsLogicUnit.Open, Open);
			_binder.AddListenerObject(EShopSkinsLogicUnit.Close, Close);
			_binder.AddListenerObject(EShopSkinsLogicUnit.AttachSkinView, AttachSkinView);
			_binder.AddListenerObject(EShopSkinsLogicUnit.AttachSkinModel, AttachSkinModel);
			_binder.AddListenerObject(EShopSkinsLogicUnit.RestoreButtonEnable, RestoreButtonEnable);

			_restoreButton.onClick.AddListener(() =>
			{
				_binder.InvokeEvent(EShopSkinsLogicUnit.RestorePurchasesPressed);
			});

			_openBankButton.onClick.AddListener(() =>
			{
				_binder.InvokeEvent(EShopSkinsLogicUnit.OpenBankButtonPressed);
			});

			_closeBankButton.onClick.AddListener(() =>
			{
				_binder.InvokeEvent(EShopSkinsLogicUnit.CloseButtonPressed);
			});
		}

		/// <summary>
		/// The payload must be a Transform or the cast throws; after reparenting, local scale,
		/// position and rotation are overwritten so the model sits at a fixed pose inside its
		/// holder.
		/// </summary>
		private void AttachSkinModel(object someObject)
		{
			Transform skinModel = (Transform)someObject;
			skinModel.SetParent(_skinModelParent);
			skinModel.transform.localScale = Vector3.one;
			skinModel.transform.localPosition = Vector3.one;
			skinModel.transform.localRotation = Quaternion.Euler(Vector3.zero); 
		}

		private void AttachSkinView(object someObject)
		{
			Transform skinView = (Transform)someObject;
			skinView.SetParent(_skinsParent);
			skinView.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// The payload must be a boxed bool.
		/// </summary>
		private void RestoreButtonEnable(object someObject)
		{
			_restoreButton.gameObject.SetActive((bool)someObject);
		}

		public void OnDestroy()
		{
			if (_binder == null)
			{
				return;
			}

			_binder.Dispose();
		}

		/// <summary>
		/// Visibility is switched through the CanvasGroup rather than by deactivating the object,
		/// so children and listeners stay alive; turning blocksRaycasts off when closed lets clicks
		/// pass through.
		/// </summary>
		private void Open(object someObject)
		{
			_canvasGroup.alpha = 1;
			_canvasGroup.interactable = true;
			_canvasGroup.blocksRaycasts = true;
		}

		private void Close(object someObject)
		{
			_canvasGroup.alpha = 0;
			_canvasGroup.interactable = false;
			_canvasGroup.blocksRaycasts = false;
		}
	}
}
