using Engine.Extensions.ConfigsProvider.ConfigsProvider;
using Engine.Extensions.Unity.UnityResourceProviders.Controllers;
using ShooterEngine.General.Enums;
using UnityEngine;

namespace EngineTests
{
    public class ConfigsProviderTests
    {
        [Fact]
        public void ProviderReadsItsValuesFromAJsonTextAsset()
        {
            UnityHost.Reset();
            var configsProvider = new ConfigsProvider<EConfigProperty>(new UnityResourceProvider());

            configsProvider.LoadData("Jsons/Configs");

            Assert.Equal(30, configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival));
            Assert.Equal(400f, configsProvider.GetFloatValue(EConfigProperty.CameraGameFar));
            Assert.False(configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));
            Assert.True(configsProvider.GetBooleanValue(EConfigProperty.DisconnectByPingEnable));
        }
    }
}
