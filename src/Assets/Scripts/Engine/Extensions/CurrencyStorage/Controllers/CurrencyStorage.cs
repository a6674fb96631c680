/*
 * Keeps an integer balance for each value of an enum-like struct type and stores all balances in
 * PlayerPrefs as one JSON string. A successful add or spend raises OnChange with the new balance
 * and then saves at once. Load must be called explicitly to restore saved balances, and it
 * replaces the in-memory dictionary outright. Negative amounts are rejected with a logged error by
 * both add and spend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.CurrencyStorage.Interfaces;
using LitJson;
using UnityEngine;

namespace Engine.Extensions.CurrencyStorage.Controllers
{
    public class CurrencyStorage<TCurrencyType> : ICurrencyStorage<TCurrencyType> where TCurrencyType : struct
    {
        /// <summary>
        /// PlayerPrefs key under which the whole balance map is stored.
        /// </summary>
        private const string CurrencyPrefsKey = "currencyStorage";

        private IDictionary<TCurrencyType, int> _currencies;

        public CurrencyStorage()
        {
            _currencies = new Dictionary<TCurrencyType, int>();
        }

        public event CurrencyChangeDelegate<TCurrencyType> OnChange;

        public int GetCurrency(TCurrencyType currencyType)
        {
            // A currency with no entry reads as 0 rather than throwing.
            return _currencies.ContainsKey(currencyType) ? _currencies[currencyType] : 0;
        }

        public void AddCurrency(ICurrencyEntity<TCurrencyType> currencyEntity)
        {
            AddCurrency(currencyEntity.CurrencyType, currencyEntity.CurrencyValue);
        }

        public void AddCurrency(TCurrencyType currencyType, int value)
        {
            // Zero passes this check, so adding 0 still raises OnChange and saves.
            if (!CheckCurrencyLessThanZero(currencyType, value)) return;

            if (_currencies.ContainsKey(currencyType))
            {
                _currencies[currencyType] += value;
            }
            else
            {
                // The first add for a type creates its entry, so adding 5 to a type with no entry
                // yields 5.
                _currencies[currencyType] = value;
            }

            OnChange?.Invoke(currencyType, _currencies[currencyType]);
            Save();
        }

        public void SpendCurrency(ICurrencyEntity<TCurrencyType> currencyEntity)
        {
            SpendCurrency(currencyEntity.CurrencyType, currencyEntity.CurrencyValue);
        }

        public void SpendCurrency(TCurrencyType currencyType, int value)
        {
            // Spending from a type that was never added does nothing and raises no event.
            if (!CheckCurrencyLessThanZero(currencyType, value)) return;

            if (_currencies.ContainsKey(currencyType))
            {
                _currencies[currencyType] -= value;
                OnChange?.Invoke(currencyType, _currencies[currencyType]);
                Save();
            }
        }

        public bool HaveCurrencyForCost(ICurrencyEntity<TCurrencyType> currencyEntity)
        {
            return HaveCurrencyForCost(currencyEntity.CurrencyType, currencyEntity.CurrencyValue);
        }

        public bool HaveCurrencyForCost(TCurrencyType currencyType, int value)
        {
            // A type with no entry fails even for a cost of 0.
            return _currencies.ContainsKey(currencyType) && _currencies[currencyType] >= value;
        }

        private bool CheckCurrencyLessThanZero(TCurrencyType currencyType, int value)
        {
            if (value < 0)
            {
                Debug.LogError($"Error. Currency value {value} for type {currencyType} cannot be less than zero.");
                return false;
            }

            return true;
        }

        public void Save()
        {
            // With no entries nothing is written, so any previously saved string stays in
            // PlayerPrefs.
            if (_currencies.Count == 0) return;

            // Keys are written as names via ToString so the JSON has string keys; Load turns them
            // back with Enum.Parse.
            var json = JsonMapper.ToJson(_currencies.ToDictionary(k => k.Key.ToString(), v => v.Value));
            PlayerPrefs.SetString(CurrencyPrefsKey, json);
        }

        public void Load()
        {
            var currenciesJson = PlayerPrefs.GetString(CurrencyPrefsKey, string.Empty);
            if (!string.IsNullOrEmpty(currenciesJson))
            {
                // Replaces the dictionary rather than merging, so balances added before Load are
                // discarded; a saved name that is not a member of the type makes Enum.Parse throw.
                _currencies = JsonMapper.ToObject<Dictionary<string, int>>(currenciesJson)
                    .ToDictionary(k => (TCurrencyType) Enum.Parse(typeof(TCurrencyType), k.Key), v => v.Value);
            }
        }
    }
}
