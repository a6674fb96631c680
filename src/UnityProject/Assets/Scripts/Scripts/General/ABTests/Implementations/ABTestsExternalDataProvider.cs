/*
 * Fetches the A/B test definitions as a remote config string, passes it through the security data
 * provider to get decrypted JSON, and parses that into a list of test entries. LoadData finishes
 * in a callback that sets IsLoaded or IsLoadFail and then raises OnLoaded. GetData answers lookups
 * by test id only after a successful load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.General.ABTests.Interfaces;
using LitJson;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.SecurityData.Interfaces;
using IDisposable = System.IDisposable;


namespace ShooterEngine.General.ABTests.Implementations
{
    public class ABTestsExternalDataProvider : IABTestsExternalDataProvider, IDisposable
    {
        private readonly ISecurityDataProvider _securityDataProvider;
        private readonly IExternalConfigProvider _externalConfigProvider;

        private IList<Data.ABTestData> _abTestsData;

        public event Action OnLoaded;

        public bool IsLoaded { get; private set; }
        public bool IsLoadFail { get; private set; }
        
        public ABTestsExternalDataProvider(ISecurityDataProvider securityDataProvider,
            IExternalConfigProvider externalConfigProvider)
        {
            _securityDataProvider = securityDataProvider;
            _externalConfigProvider = externalConfigProvider;
        }

        public void LoadData()
        {
            _externalConfigProvider.GetString(EConfigType.ABTests, (success, jsonData) =>
            {
                // A failure of either the fetch or the decryption step is treated as a load
                // failure.
                if (success && _securityDataProvider.GetDataFromJson(jsonData, out var decryptedData))
                {

                    _abTestsData = JsonMapper.ToObject<List<Data.ABTestData>>(decryptedData);
                    
                    IsLoaded = true;
                }
                else
                {
                    IsLoadFail = true;
                }
                
                // OnLoaded is raised on success and failure alike, so listeners check IsLoaded or
                // IsLoadFail to tell which happened.
                OnLoaded?.Invoke();
            });
        }

        public Data.ABTestData GetData(Enums.EABTestType testType)
        {
            if (IsLoaded)
            {
                // Returns null before a successful load or when no entry's Id equals the enum's
                // integer value. If ids repeat, the first match wins.
                return _abTestsData.FirstOrDefault(d => d.Id == (int) testType);
            }

            return null;
        }

        public void Dispose()
        {
            // Drops all subscribers so the provider no longer holds references to them.
            OnLoaded = null;
        }
    }
}
