/*
 * Displays one shop skin card: a localized name, icon, price sprite and text, and a buy or select
 * button whose click handlers the caller supplies. SetTranslator must run before SetName,
 * SetSelectedState or Retranslate, because each of them looks up text through the translator. The
 * last selected state and skin name are kept so Retranslate can redraw both texts after a language
 * change.
 */
using Engine.PluginWrappers.Localization.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.Shop.Skins.Views
{
	public class ShopSkinView : MonoBehaviour
	{
		[SerializeField] private Text _priceText;

		[SerializeField] private Text _selectButtonText;

		[SerializeField] private Text _skinNameText;

		[SerializeField] private Image _priceImage;

		[SerializeField] private Image _skinIconImage;

		[SerializeField] private Button _buyButton;
		
		[SerializeField] private Button _selectButton;

		private bool _selectState;

		private string _skinName;

		private ITranslator _translator;

		private int _sordId;

		private ECurrencyType _currencyType;

		public ECurrencyType CurrencyType { get; private set; }

		public int SortId { get; private set; }

		public string SkinName { get; private set; }

		public bool IsButtonBuyEnable
		{
			get
			{
				return _buyButton.interactable;
			}
			set
			{
				_buyButton.interactable = value;
			}
		}

		/// <summary>
		/// Clearing the listeners first keeps only the newest runtime handler, so a second call
		/// replaces the callback instead of stacking it.
		/// </summary>
		public void SetSelectCallback(System.Action onSelect)
		{
			_selectButton.onClick.RemoveAllListeners();
			_selectButton.onClick.AddListener(onSelect.Invoke);
		}

		public void SetBuyCallback(System.Action onBuy)
		{
			_buyButton.onClick.RemoveAllListeners();
			_buyButton.onClick.AddListener(onBuy.Invoke);
		}

		/// <summary>
		/// The localization key is the name with a prefix, e.g. "Ninja" looks up "SKIN_NAME_Ninja";
		/// the raw name is stored for Retranslate.
		/// </summary>
		public void SetName(string skinName)
		{
			_skinName = skinName;
			_skinNameText.text = _translator.Get("SKIN_NAME_" + skinName);
		}

		public void SetIcon(Sprite icon)
		{
			_skinIconImage.sprite = icon;
		}

		[System.Obsolete]
		public void SetCurrencyType(ECurrencyType currencyType)
		{
			CurrencyType = currencyType;
		}

		[System.Obsolete]
		public void SetSortId(int sortId)
		{
			SortId = sortId;
		}

		[System.Obsolete]
		public void SetSkinName(string skinName)
		{
			SkinName = skinName;
		}

		/// <summary>
		/// A selected skin gets a disabled button labelled with the SELECTED text, while an
		/// unselected one stays clickable with SELECT.
		/// </summary>
		public void SetSelectedState(bool state)
		{
			_selectState = state;
			_selectButton.interactable = !state;
			_selectButtonText.text = !state ? _translator.Get("SELECT") : _translator.Get("SELECTED");
		}

		/// <summary>
		/// Owned skins show the select button and hide the buy button, and unowned ones do the
		/// reverse, so only one of the two is visible.
		/// </summary>
		public void SetIsBuyedState(bool state)
		{
			_selectButton.gameObject.SetActive(state);
			_buyButton.gameObject.SetActive(!state);
		}

		/// <summary>
		/// A null sprite hides the price image instead of showing an empty one.
		/// </summary>
		public void SetPriceImage(Sprite icon)
		{
			_priceImage.sprite = icon;
			_priceImage.gameObject.SetActive(icon != null);
		}

		public void SetPriceText(string priceText)
		{
			_priceText.text = priceText;
		}

		public void SetTranslator(ITranslator translator)
		{
			_translator = translator;
		}

		public void Retranslate()
		{
			SetSelectedState(_selectState);
			SetName(_skinName);
		}
	}
}
