/*
 * Picks this client's group for the landing-area-time test and, for the alternate group, overrides
 * the room landing area duration in the config provider. Initialize chooses the data source: the
 * internal provider if the external load failed, the external provider if it has already loaded,
 * and otherwise the external provider's OnLoaded event. Compose reads the global AllTests record
 * and this test's record. Only when both are enabled is the group taken from the groups storage;
 * otherwise the test's DefaultGroup is used. SetGroupId records the result in GroupId.
 */
using System;
using Engine.Extensions.ConfigsProvider.Interfaces;
using ShooterEngine.General.ABTests.Enums;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.Enums;

namespace ShooterEngine.General.ABTests.Implementations
{
    [Obsolete("Should be removed after LandingAreaTimeTest ABTest")]
    public class ABTestLandingAreaTime : IABTestLandingAreaTime
    {
        /// <summary>
        /// Value written to RoomLandingAreaDuration for the alternate group only; every other group
        /// leaves the config value as it was.
        /// </summary>
        private const float LandingAreaAlternateDuration = 30.0f;

        private readonly IABTestsInternalDataProvider _aBTestsInternalDataProvider;
        private readonly IABTestsExternalDataProvider _aBTestsExternalDataProvider;
        private readonly IABTestsGroupsStorage _aBTestsGroupsStorage;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        public int GroupId { get; private set; }

        public ABTestLandingAreaTime(IABTestsInternalDataProvider aBTestsInternalDataProvider,
            IABTestsExternalDataProvider aBTestsExternalDataProvider,
            IABTestsGroupsStorage aBTestsGroupsStorage,
            IConfigsProvider<EConfigProperty> configsProvider)
        {
            _aBTestsInternalDataProvider = aBTestsInternalDataProvider;
            _aBTestsExternalDataProvider = aBTestsExternalDataProvider;
            _aBTestsGroupsStorage = aBTestsGroupsStorage;
            _configsProvider = configsProvider;
            // GroupId reads as Control until Compose runs. That can be later than Initialize while
            // the external data is still loading, or never if either record is missing.
            GroupId = (int) EABTestGroup.Control;
        }

        public void Initialize()
        {
            if (_aBTestsExternalDataProvider.IsLoadFail)
            {
                Compose(_aBTestsInternalDataProvider);
                return;
            }

            if (_aBTestsExternalDataProvider.IsLoaded)
            {
                Compose(_aBTestsExternalDataProvider);
                return;
            }

            // The external data has neither loaded nor failed yet, so the group is decided when
            // the external provider raises OnLoaded.
            _aBTestsExternalDataProvider.OnLoaded += () => { Compose(_aBTestsExternalDataProvider); };
        }

        private void Compose(IABTestsDataProvider aBTestsDataProvider)
        {
            var data = aBTestsDataProvider.GetData(EABTestType.AllTests);
            var dataTest = aBTestsDataProvider.GetData(EABTestType.LandingAreaTimeTest);
            // A missing record leaves GroupId and the config as they were.
            if (data == null || dataTest == null)
            {
                return;
            }

            if (data.Enabled && dataTest.Enabled)
            {
                var groupId = _aBTestsGroupsStorage.GetGroupOrCreateNew(EABTestType.LandingAreaTimeTest);
                SetGroupId(groupId);
            }
            else
            {
                SetGroupId(dataTest.DefaultGroup);
            }
        }

        private void SetGroupId(int groupId)
        {
            GroupId = groupId;
            switch (groupId)
            {
                case (int) EABTestGroup.AlternateLandingAreaTime:
                    _configsProvider.SetValue(EConfigProperty.RoomLandingAreaDuration, LandingAreaAlternateDuration);
                    break;
            }
        }
    }
}
