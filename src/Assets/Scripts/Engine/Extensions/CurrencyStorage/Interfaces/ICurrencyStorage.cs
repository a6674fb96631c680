/*
 * Declares integer currency balances per type with add, spend and affordability checks. Every
 * spend and check accepts either an ICurrencyEntity or a type and amount pair, and changes go
 * through the OnChange event.
 */
namespace Engine.Extensions.CurrencyStorage.Interfaces
{
    public interface ICurrencyStorage<TCurrencyType> where TCurrencyType : struct
    {
        event CurrencyChangeDelegate<TCurrencyType> OnChange;

        int GetCurrency(TCurrencyType currencyType);
        void AddCurrency(TCurrencyType currencyType, int value);
        void SpendCurrency(ICurrencyEntity<TCurrencyType> currencyEntity);
        void SpendCurrency(TCurrencyType currencyType, int value);
        bool HaveCurrencyForCost(ICurrencyEntity<TCurrencyType> currencyEntity);
        bool HaveCurrencyForCost(TCurrencyType currencyType, int value);
    }
}
