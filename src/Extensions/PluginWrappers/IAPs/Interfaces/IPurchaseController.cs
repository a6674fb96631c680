/*
 * Applies the effect of a purchase identified by product ID.
 */
namespace Engine.PluginWrappers.IAPs.Interfaces
{
    public interface IPurchaseController
    {
        void Purchase(string productID);
    }
}
