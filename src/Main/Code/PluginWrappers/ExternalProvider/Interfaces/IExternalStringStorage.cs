/*
 * Keyed store that writes a raw response string under a key and reads it back as a StringDataItem.
 */
using Engine.PluginWrappers.ExternalProvider.Datas;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
    public interface IExternalStringStorage
    {
        StringDataItem Get(string key);
        void Set(string key, string response);
    }
}
