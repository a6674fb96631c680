/*
 * Product kinds: consumable, or not consumable.
 */
namespace Engine.PluginWrappers.IAPs.Enums
{
    public enum EProductType
    {
        Consumable,
        NonConsumable
    }
}
