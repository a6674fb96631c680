/*
 * Displays one bank offer: its icon, a price text, a buy button and an amount text built from the
 * total and the bonus. The amount text is re-rendered from the stored values whenever the language
 * changes.
 */
using System;
using Engine.PluginWrappers.Localization.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.Shop.Bank.Views
{
    public class ShopIAPView : MonoBehaviour
    {
        [SerializeField]
        private Text _amountText = null;
        [SerializeField]
        private Text _priceText = null;
        [SerializeField]
        private Image _iconImage = null;
        [SerializeField]
        private Button _buyButton = null;

        private ITranslator _translator;

        private int _amount;
        private int _bonus;
        private int _baseAmount;

        public bool IsButtonBuyEnable
        {
            get => _buyButton.interactable;
            set => _buyButton.interactable = value;
        }

        public void SetBuyCallback(Action onBuy)
        {
            // Removing old listeners first means a repeated call replaces the callback instead of
            // adding a second purchase.
            _buyButton.onClick.RemoveAllListeners();
            _buyButton.onClick.AddListener(onBuy.Invoke);
        }

        public void SetTranslator(ITranslator translator)
        {
            _translator = translator;
        }

        public void SetAmountText(int amount, int bonus)
        {
            _amount = amount;
            _bonus = bonus;

            // The amount passed in already includes the bonus: amount 12000 with bonus 2000 gives
            // base 10000, shown as "10 000 + 2 000" with the translated FREE label, then TOTAL "12
            // 000!".
            _baseAmount = _amount - _bonus;

            UpdateText();
        }

        public void SetIcon(Sprite icon)
        {
            _iconImage.sprite = icon;
        }

        public void SetPriceText(string price)
        {
            _priceText.text = price;
        }

        public void SetBuyButtonEnable(bool enable)
        {
            _buyButton.interactable = enable;
        }

        public void UpdateTranslation()
        {
            UpdateText();
        }

        private void UpdateText()
        {
            // Only the bonus branch reads the translator, so SetTranslator must come before
            // SetAmountText for offers with a bonus.
            if (_bonus > 0)
            {
                _amountText.text = $"{_baseAmount:## ###} + {_bonus:## ###} {_translator.Get("FREE")}\n<color=yellow>{_translator.Get("TOTAL")} {_amount:## ###}!</color>";
            }
            else
            {
                _amountText.text = $"<color=yellow>{_amount:## ###}!</color>";
            }
        }
    }
}
