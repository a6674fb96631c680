/*
 * Maps config types to data ids and forwards string requests to the external data provider, which
 * owns caching and loading. Initialization must run first. Until it does, every lookup hits a null
 * map. A config type missing from the map throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
    public class ExternalConfigProvider : IExternalConfigProvider
    {
        private readonly IExternalDataProvider _externalDataProvider;
        private Dictionary<EConfigType, string> _fileIds;

        public ExternalConfigProvider(IExternalDataProvider externalDataProvider)
        {
            _externalDataProvider = externalDataProvider;
        }

        public void Initialization(Dictionary<EConfigType, string> fileIds)
        {
            // The dictionary is kept by reference, so later caller changes to it are seen here.
            _fileIds = fileIds;
        }

        public void GetString(EConfigType configType, Action<bool, string> onLoaded)
        {
            var configId = _fileIds[configType];
            _externalDataProvider.GetString(configId, onLoaded);
        }

        public string GetStringFromCache(EConfigType configType)
        {
            // Returns null when nothing is cached for the id. No load is started.
            var configId = _fileIds[configType];
            return _externalDataProvider.GetStringFromCache(configId);
        }
    }
}
