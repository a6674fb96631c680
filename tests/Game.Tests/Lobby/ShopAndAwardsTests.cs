/*
 * Tests the shop, bank, league rewards, offerwall and daily tasks in the running game, restarting
 * with the same data folder to check that balances and unlocks are kept. Shared<T> reads the
 * bootstrapper's non-public SharedContainer property by reflection and resolves services from it.
 * Tests use it to seed currency, danger or task progress directly and to read the soft balance
 * through Soft. Unlike the lobby tests, StartInLobby here does not assert the scene after login.
 */
using System.IO;
using System.Reflection;
using Engine.Bootstrapper;
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Bank.Views;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;
using UnityPlayer;

namespace LobbyTests
{
    public class ShopAndAwardsTests
    {
        private static string NewDataPath() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        private static void StartInLobby(string dataPath)
        {
            Player.Start(dataPath);
            Player.Execute("wait 1");
            Player.Execute("type _nicknameInputField Player42");
            Player.Execute("click _loginButton");
            Player.Execute("wait 2");
        }

        private static T Shared<T>()
        {
            // Looks up the property on the closed generic base BootstrapperTemplate<Bootstrapper>,
            // including non-public instance members.
            var property = typeof(BootstrapperTemplate<Bootstrapper>).GetProperty("SharedContainer", BindingFlags.Instance | BindingFlags.NonPublic);
            // Resolves from the Bootstrapper found in the current world; a restart builds a new
            // one, so services must be resolved again after StartInLobby, as the daily task test
            // does.
            return ((SharedContainer) property.GetValue(Object.FindObjectOfType<Bootstrapper>())).Container.Resolve<T>();
        }

        private static int Soft() => Shared<ICurrencyStorage<ECurrencyType>>().GetCurrency(ECurrencyType.Soft);

        /// <summary>
        /// The bank counts as open only when its alpha is exactly 1.
        /// </summary>
        private static bool BankIsOpen() => Object.FindObjectOfType<ShopBankView>().GetComponent<CanvasGroup>().alpha == 1f;

        [Fact]
        public void ASkinBoughtWithEnoughSoftCurrencyIsPaidSelectedAndKeptAfterARestart()
        {
            var dataPath = NewDataPath();
            StartInLobby(dataPath);
            Shared<ICurrencyStorage<ECurrencyType>>().AddCurrency(ECurrencyType.Soft, 6000);
            Player.Execute("click MainMenuView/_bankShowButton");
            Player.Execute("click ShopBankView/_openSkinsButton");

            Player.Execute("click SkinElement/_buyButton");
            // A new profile starts with 0 soft currency, as the IAP test checks, so 6000 added and
            // 1000 left means the Hunter skin cost 5000.
            Assert.Equal(1000, Soft());
            Assert.Contains("ItemAwardWindowView/_textTitle: \"Hunter\"", Player.Screen());
            Player.Execute("click _buttonSelect");
            // The skin is selected in the award window before quitting, so the restart can check
            // that the payment, the selection and the ownership were all saved.
            UnityHost.Quit();

            StartInLobby(dataPath);
            Assert.Equal(1000, Soft());
            Assert.Equal("Hunter", new SharedDataLoader().Load().SkinName);
            Assert.True(Shared<IShopSkinsStorage>().SkinThereIs("Hunter"));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ASkinThatCostsMoreThanTheBalanceOpensTheBankAndSpendsNothing()
        {
            StartInLobby(NewDataPath());
            Shared<ICurrencyStorage<ECurrencyType>>().AddCurrency(ECurrencyType.Soft, 1000);
            Player.Execute("click MainMenuView/_bankShowButton");
            Player.Execute("click ShopBankView/_openSkinsButton");
            Assert.False(BankIsOpen());

            // With 1000, the buy must open the bank in place of buying, leaving the balance and
            // the ownership unchanged.
            Player.Execute("click SkinElement/_buyButton");

            Assert.True(BankIsOpen());
            Assert.Equal(1000, Soft());
            Assert.False(Shared<IShopSkinsStorage>().SkinThereIs("Hunter"));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AnUnpaidInAppPurchaseInTheBankGrantsNothing()
        {
            StartInLobby(NewDataPath());
            Player.Execute("click MainMenuView/_bankShowButton");

            // Clicks the IAP element addressed by index 3 without turning on test purchase
            // success, so the purchase is never paid.
            Player.Execute("click IAPElement/_buyButton 3");

            Assert.True(BankIsOpen());
            Assert.Equal(0, Soft());
            Assert.DoesNotContain("ItemAwardWindowView", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ALeagueRewardIsPaidOnceForEveryLeagueReached()
        {
            var dataPath = NewDataPath();
            StartInLobby(dataPath);
            var sharedData = Shared<SharedData>();
            // Danger is set and saved, then the game restarts, so the rank window works from the
            // stored value.
            sharedData.PlayerDangerPublic = 1700;
            sharedData.Save();
            UnityHost.Quit();
            StartInLobby(dataPath);
            Player.Execute("click RankWindowView/_openButton");

            Player.Execute("click _rewardButton");
            Player.Execute("click _buttonSelect");
            // The second reward click, after closing the first award with _buttonSelect, claims
            // the next league's reward.
            Player.Execute("click _rewardButton");
            UnityHost.Quit();
            StartInLobby(dataPath);
            Player.Execute("click RankWindowView/_openButton");

            // 200 and 400 are the two league rewards up to Silver; after the restart the reward
            // button is gone, so neither is paid again.
            Assert.Equal(200 + 400, Soft());
            Assert.Equal(ELeagueType.Silver, new SharedDataLoader().Load().MaxLeague);
            Assert.DoesNotContain("_rewardButton", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheFirstOfferWhoseConditionsAreMetShowsAndItsActionPaysThePrizeOnce()
        {
            var dataPath = NewDataPath();
            StartInLobby(dataPath);

            Player.Execute("click _buttonOffer");
            Assert.Contains("OfferwallWindowView/_textTitle: \"Install <color=yellow>Zombie Hunter</color>\"", Player.Screen());
            Player.Execute("click OfferwallWindowView/_buttonSelect");
            // The action is pressed twice, but the balance after the restart is a single prize of
            // 300, and the offer button no longer appears.
            Player.Execute("click OfferwallWindowView/_buttonSelect");
            UnityHost.Quit();
            StartInLobby(dataPath);

            Assert.Equal(300, Soft());
            Assert.DoesNotContain("_buttonOffer", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ADailyTaskFinishedAfterItsSkipTimePaysItsRewardOnceAndLocks()
        {
            var dataPath = NewDataPath();
            StartInLobby(dataPath);
            var progress = Shared<IDailyTasksProgressStorage>();
            // Takes the rank 1 task and adds its full target value, so the task is complete.
            var task = Shared<IDailyTasksDataProvider>().GetDailyTaskById(progress.GetDailyTaskProgressDataByRank(1).TaskId);
            progress.AddProgress(task.TaskType, task.Value);
            // Moves the creation time a day back so the task's skip time has passed before the
            // restart.
            progress.GetDailyTaskProgressDataByRank(1).CreateTaskTime = System.DateTime.Now.AddDays(-1);
            progress.SaveTasks();
            UnityHost.Quit();
            StartInLobby(dataPath);
            // The restart built a new container, so the storage is resolved again.
            progress = Shared<IDailyTasksProgressStorage>();

            Player.Execute("click DailyTask/_contentArea/_actionButton");
            Player.Execute("click _buttonSelect");
            Player.Execute("wait 1");
            Player.Execute("click DailyTask/_contentArea/_actionButton");

            // Two action clicks pay the reward only once; the lock timer has started, and its text
            // begins at 23h 59m.
            Assert.Equal(task.RewardValue, Soft());
            Assert.NotNull(progress.GetDailyTaskProgressDataByRank(1).StartTimerTime);
            Assert.Contains("DailyTask/_lockTimerText: \"23h 59m", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
