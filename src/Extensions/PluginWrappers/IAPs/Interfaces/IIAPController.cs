/*
 * In-app purchase operations: restore, register items, look up prices by product ID, and buy.
 * Results come back through callbacks.
 */
using System;

namespace Engine.PluginWrappers.IAPs.Interfaces
{
    public interface IIAPController
    {
        bool IsRestoringPurchases { get; }

        void Restore(Action<bool> onRestored);
        void RegisterPurchase(IPurchasedItem purchasedItem);
        void GetPriceString(string productID, Action<bool, string> onPriced);
        void GetPriceIsoAndValue(string productID, Action<bool, string, decimal, string> onPriced);
        void Purchase(string productID, Action<bool> onPurchased);
    }
}
