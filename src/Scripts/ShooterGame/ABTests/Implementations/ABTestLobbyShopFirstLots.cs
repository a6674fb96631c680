/*
 * Decides which currency the lobby shop's skins are sorted by, from this client's group in the
 * lobby-shop-first-lots test. Initialize picks the data source: internal data after a failed
 * external load, external data if it has already loaded, and otherwise a deferred call on the
 * external OnLoaded event. Compose needs both the AllTests record and this test's record. With
 * both enabled the group comes from the groups storage; otherwise it comes from the test's
 * DefaultGroup. The chosen group is turned into a currency and passed to
 * IShopSkinsController.SortByCurrencyType.
 */
using System;
using ShooterEngine.General.ABTests.Enums;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;

namespace ShooterEngine.General.ABTests.Implementations
{
    [Obsolete("Should be removed after LobbyShopFirstLots ABTest")]
    public class ABTestLobbyShopFirstLots : IABTestLobbyShopFirstLots
    {
        private readonly IABTestsInternalDataProvider _aBTestsInternalDataProvider;
        private readonly IABTestsExternalDataProvider _aBTestsExternalDataProvider;
        private readonly IABTestsGroupsStorage _aBTestsGroupsStorage;
        private readonly IShopSkinsController _shopSkinsController;

        public ABTestLobbyShopFirstLots(IABTestsInternalDataProvider aBTestsInternalDataProvider,
            IABTestsExternalDataProvider aBTestsExternalDataProvider,
            IABTestsGroupsStorage aBTestsGroupsStorage,
            IShopSkinsController shopSkinsController)
        {
            _aBTestsExternalDataProvider = aBTestsExternalDataProvider;
            _aBTestsInternalDataProvider = aBTestsInternalDataProvider;
            _aBTestsGroupsStorage = aBTestsGroupsStorage;
            _shopSkinsController = shopSkinsController;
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

            _aBTestsExternalDataProvider.OnLoaded += () => { Compose(_aBTestsExternalDataProvider); };
        }

        private void Compose(IABTestsDataProvider aBTestsDataProvider)
        {
            var data = aBTestsDataProvider.GetData(EABTestType.AllTests);
            var dataTest = aBTestsDataProvider.GetData(EABTestType.LobbyShopFirstLotsTest);
            // If either record is missing, SortByCurrencyType is not called from here at all.
            if (data == null || dataTest == null)
            {
                return;
            }

            if (data.Enabled && dataTest.Enabled)
            {
                var groupId = _aBTestsGroupsStorage.GetGroupOrCreateNew(EABTestType.LobbyShopFirstLotsTest);
                SelectCurrencyFromGroup(groupId);
            }
            else
            {
                SelectCurrencyFromGroup(dataTest.DefaultGroup);
            }
        }

        private void SelectCurrencyFromGroup(int groupId)
        {
            // Ad is the fallback for any group that matches no case, so only SoftBalance changes
            // the sort. Group SoftBalance gives Soft; Control or any other id gives Ad.
            var currencyType = ECurrencyType.Ad;
            switch (groupId)
            {
                case (int) EABTestGroup.Control:
                    currencyType = ECurrencyType.Ad;
                    break;
                case (int) EABTestGroup.SoftBalance:
                    currencyType = ECurrencyType.Soft;
                    break;
            }

            _shopSkinsController.SortByCurrencyType(currencyType);
        }
    }
}
