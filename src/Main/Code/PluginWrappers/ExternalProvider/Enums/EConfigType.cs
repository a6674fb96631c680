/*
 * Selects which config string IExternalConfigProvider.GetString fetches.
 */
namespace Engine.PluginWrappers.ExternalProvider.Enums
{
    public enum EConfigType
    {
        ABTests,
        Offerwall
    }
}
