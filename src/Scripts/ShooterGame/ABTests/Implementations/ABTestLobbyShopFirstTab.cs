/*
 * Decides which lobby shop window opens first, from this client's group in the
 * lobby-shop-first-tab test, and exposes it as WindowToOpen. Initialize reads internal data after
 * a failed external load, external data if it has already loaded, and otherwise waits for the
 * external OnLoaded event. Compose uses the group from the groups storage only when both the
 * AllTests record and this test's record are enabled, and the test's DefaultGroup otherwise.
 */
using System;
using ShooterEngine.General.ABTests.Enums;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.GameCore.Lobby.Enums;

namespace ShooterEngine.General.ABTests.Implementations
{
    [Obsolete("Should be removed after LobbyShopFirstTabTest ABTest")]
    public class ABTestLobbyShopFirstTab : IABTestLobbyShopFirstTab
    {
        private readonly IABTestsInternalDataProvider _aBTestsInternalDataProvider;
        private readonly IABTestsExternalDataProvider _aBTestsExternalDataProvider;
        private readonly IABTestsGroupsStorage _aBTestsGroupsStorage;

        public ABTestLobbyShopFirstTab(IABTestsInternalDataProvider aBTestsInternalDataProvider,
            IABTestsExternalDataProvider aBTestsExternalDataProvider,
            IABTestsGroupsStorage aBTestsGroupsStorage)
        {
            _aBTestsExternalDataProvider = aBTestsExternalDataProvider;
            _aBTestsInternalDataProvider = aBTestsInternalDataProvider;
            _aBTestsGroupsStorage = aBTestsGroupsStorage;
            // Callers read ShopBank until Compose runs, whenever the group is not ShopFirstTab,
            // and when either record is missing.
            WindowToOpen = ELobbyWindowType.ShopBank;
        }

        public ELobbyWindowType WindowToOpen { get; private set; }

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

            _aBTestsExternalDataProvider.OnLoaded += () => { Compose(_aBTestsExternalDataProvider); };
        }

        private void Compose(IABTestsDataProvider aBTestsDataProvider)
        {
            var data = aBTestsDataProvider.GetData(EABTestType.AllTests);
            var dataTest = aBTestsDataProvider.GetData(EABTestType.LobbyShopFirstTabTest);
            if (data == null || dataTest == null)
            {
                return;
            }

            if (data.Enabled && dataTest.Enabled)
            {
                var groupId = _aBTestsGroupsStorage.GetGroupOrCreateNew(EABTestType.LobbyShopFirstTabTest);
                SelectWindowFromGroup(groupId);
            }
            else
            {
                SelectWindowFromGroup(dataTest.DefaultGroup);
            }
        }

        private void SelectWindowFromGroup(int groupId)
        {
            // Only ShopFirstTab switches the window to ShopSkins; no case resets it, so any other
            // group keeps the value already set.
            switch (groupId)
            {
                case (int) EABTestGroup.ShopFirstTab:
                    WindowToOpen = ELobbyWindowType.ShopSkins;
                    break;
            }
        }
    }
}
