/*
 * Performs an asynchronous config lookup whose callback receives a success flag and the fetched
 * string.
 */
using System;
using Engine.PluginWrappers.ExternalProvider.Enums;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
    public interface IExternalConfigProvider
    {
        void GetString(EConfigType configType, Action<bool, string> onLoaded);
    }
}
