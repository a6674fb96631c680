/*
 * Pairs a currency type with an integer amount, as passed in as a cost.
 */
namespace Engine.Extensions.CurrencyStorage.Interfaces
{
    public interface ICurrencyEntity<TCurrencyType> where TCurrencyType : struct
    {
        TCurrencyType CurrencyType { get; }
        int CurrencyValue { get; }
    }
}
