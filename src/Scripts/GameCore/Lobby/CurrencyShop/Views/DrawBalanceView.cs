/*
 * Shows the soft and hard currency balances in two text fields and keeps them current through the
 * storage's change event. Initialize subscribes and draws the balances held at that moment, and
 * OnDestroy unsubscribes only if Initialize ran.
 */
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace ShooterEngine.GameCore.Lobby.CurrencyShop.Views
{
    public class DrawBalanceView : MonoBehaviour
    {
        [SerializeField] private Text _softCurrencyCountText;
        [SerializeField] private Text _hardCurrencyCountText;

        private ICurrencyStorage<ECurrencyType> _currencyStorage;

        public void Initialize(ICurrencyStorage<ECurrencyType> currencyStorage)
        {
            _currencyStorage = currencyStorage;
            // Each Initialize call adds one more subscription, so a second call would update the
            // texts twice per change.
            _currencyStorage.OnChange += CurrencyChange;

            SetSoftCurrencyCount(currencyStorage.GetCurrency(ECurrencyType.Soft));
            SetHardCurrencyCount(currencyStorage.GetCurrency(ECurrencyType.Hard));
        }

        private void CurrencyChange(ECurrencyType currencyType, int value)
        {
            // Currency types other than Soft and Hard fall through without touching either text.
            switch (currencyType)
            {
                case ECurrencyType.Soft:
                    SetSoftCurrencyCount(value);
                    break;
                case ECurrencyType.Hard:
                    SetHardCurrencyCount(value);
                    break;
            }
        }

        private void SetSoftCurrencyCount(int value)
        {
            if (_softCurrencyCountText != null)
            {
                // The space in the format is a literal placed before the last three digits, so
                // 1234 shows as "1 234"; a text field left unassigned is skipped.
                _softCurrencyCountText.text = value.ToString("# ##0");
            }
        }

        private void SetHardCurrencyCount(int value)
        {
            if (_hardCurrencyCountText != null)
            {
                _hardCurrencyCountText.text = value.ToString("# ##0");
            }
        }

        private void OnDestroy()
        {
            if (_currencyStorage != null)
            {
                _currencyStorage.OnChange -= CurrencyChange;
            }
        }
    }
}
