/*
 * Callback shape that reports a currency type together with an int value.
 */
namespace Engine.Extensions.CurrencyStorage.Interfaces
{
    public delegate void CurrencyChangeDelegate<TCurrencyType>(TCurrencyType currencyType, int value) where TCurrencyType : struct;
}
