/*
 * Moves one named skin to the front of the lobby shop, with a currency value of 1, for clients in
 * the one-ad-lot group of its test. Initialize takes internal data after a failed external load,
 * external data if it has already loaded, and otherwise defers to the external OnLoaded event.
 * Compose uses the group from the groups storage only when the AllTests record and this test's
 * record are both enabled, and the test's DefaultGroup otherwise. SetGroupId acts only on
 * OneAdLot; every other group leaves the shop untouched.
 */
using System;
using System.Linq;
using ShooterEngine.General.ABTests.Enums;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;

namespace ShooterEngine.General.ABTests.Implementations
{
    [Obsolete]
    public class ABTestLobbyShopOneAdLot : IABTestLobbyShopOneAdLot
    {
        /// <summary>
        /// Compared by exact, case-sensitive string equality against each shop skin's Name.
        /// </summary>
        private const string SkinToShowName = "Pilot";
        private readonly IABTestsInternalDataProvider _aBTestsInternalDataProvider;
        private readonly IABTestsExternalDataProvider _aBTestsExternalDataProvider;
        private readonly IABTestsGroupsStorage _aBTestsGroupsStorage;
        private readonly ISkinsDataProvider _skinsDataProvider;
        private readonly IShopSkinsController _shopSkinsController;

        public ABTestLobbyShopOneAdLot(IABTestsInternalDataProvider aBTestsInternalDataProvider,
            IABTestsExternalDataProvider aBTestsExternalDataProvider,
            IABTestsGroupsStorage aBTestsGroupsStorage,
            ISkinsDataProvider skinsDataProvider,
            IShopSkinsController shopSkinsController)
        {
            _aBTestsInternalDataProvider = aBTestsInternalDataProvider;
            _aBTestsExternalDataProvider = aBTestsExternalDataProvider;
            _aBTestsGroupsStorage = aBTestsGroupsStorage;
            _skinsDataProvider = skinsDataProvider;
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
            var dataTest = aBTestsDataProvider.GetData(EABTestType.LobbyShopOneAdLotTest);
            // A missing record stops here, before any group is read from storage or applied.
            if (data == null || dataTest == null)
            {
                return;
            }

            if (data.Enabled && dataTest.Enabled)
            {
                var groupId = _aBTestsGroupsStorage.GetGroupOrCreateNew(EABTestType.LobbyShopOneAdLotTest);
                SetGroupId(groupId);
            }
            else
            {
                SetGroupId(dataTest.DefaultGroup);
            }
        }

        private void SetGroupId(int groupId)
        {
            switch (groupId)
            {
                case (int) EABTestGroup.OneAdLot:
                    // The first shop skin whose name matches is used; when none matches, nothing
                    // is changed.
                    var targetSkin = _skinsDataProvider.GetShopSkinDatas()
                        .FirstOrDefault(s => s.Name == SkinToShowName);
                    if (targetSkin != null)
                    {
                        // The price is set on the found skin data object itself, before that
                        // object is handed to SetAsFirstSkin.
                        targetSkin.CurrencyValue = 1;
                        _shopSkinsController.SetAsFirstSkin(targetSkin);
                    }

                    break;
            }
        }
    }
}
