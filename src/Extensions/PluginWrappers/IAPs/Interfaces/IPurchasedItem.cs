/*
 * A purchasable item: its SKU and the action to run when it is bought.
 */
using System;

namespace Engine.PluginWrappers.IAPs.Interfaces
{
    public interface IPurchasedItem
    {
        string SKU { get; }
        Action Purchase { get; }
    }
}
