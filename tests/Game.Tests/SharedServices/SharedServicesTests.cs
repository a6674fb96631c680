/*
 * Boots the real Bootstrapper through TestBootstrapper, which exposes the shared Zenject
 * container, and tests shared services directly: IAP, rewarded ads, fallback when remote data
 * fails to load, payload hash checks, A/B group persistence and daily task progress. Boot resets
 * UnityHost with an optional data folder and can capture output lines while startup runs for 0.2
 * seconds. Booting twice with the same folder stands for a restart. RecordingView binds to a
 * controller and records each logic-unit event its binder fires.
 */
using System.Collections.Generic;
using System.IO;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.SecurityData.Controllers;
using Engine.PluginWrappers.SecurityData.Interfaces;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using Network.Interfaces;
using Shared.Interfaces;
using ShooterEngine.GameCore.Game.Common.BattleResults.Controllers;
using ShooterEngine.GameCore.Game.Common.BattleResults.Enums;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Controllers;
using ShooterEngine.GameCore.Lobby.Shop.Skins.Interfaces;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.ABTests.Interfaces;
using ShooterEngine.General.AnalyticsEvents.Interfaces;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Enums;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using ShooterEngine.General.Offerwall.Common.Controllers;
using ShooterEngine.General.Offerwall.Common.Interfaces;
using ShooterEngine.General.Offerwall.Storage.Interfaces;
using ShooterEngine.General.SkinsDataProvider.Interfaces;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Zenject;

namespace SharedServicesTests
{
    public class TestBootstrapper : Bootstrapper
    {
        public DiContainer Container => SharedContainer.Container;
    }

    /// <summary>
    /// TLogicUnit must be an enum: Enum.GetValues throws ArgumentException for any other struct.
    /// </summary>
    public class RecordingView<TLogicUnit> : IView<TLogicUnit> where TLogicUnit : struct
    {
        public readonly List<TLogicUnit> Events = new List<TLogicUnit>();
        public IBinder<TLogicUnit> Binder { get; private set; }

        public void BinderInitialize(IBinder<TLogicUnit> binder)
        {
            Binder = binder;
            foreach (TLogicUnit unit in System.Enum.GetValues(typeof(TLogicUnit)))
            {
                // Each iteration captures its own unit, so each listener records the value it was
                // registered for; the event argument is ignored.
                binder.AddListenerObject(unit, _ => Events.Add(unit));
            }
        }
    }

    public class SharedServicesTests
    {
        private const string NinjaSku = "com.battleroyale.shooter.skin.ninja";

        private static DiContainer Boot(string dataPath = null, List<string> log = null)
        {
            UnityHost.Reset(dataPath);
            if (log != null)
            {
                UnityHost.Output = log.Add;
            }

            // The container is read right after AddComponent, and Run(0.2f) then lets startup
            // finish while output is captured.
            var container = new GameObject("Bootstrapper").AddComponent<TestBootstrapper>().Container;
            UnityHost.Run(0.2f);
            UnityHost.Output = System.Console.WriteLine;
            return container;
        }

        [Fact]
        public void APaidSkinPurchaseIsKeptAfterARestart()
        {
            string dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var container = Boot(dataPath);
            var results = new List<bool>();

            // Test purchases are made to succeed only for this call and are switched back off in
            // finally, even if Purchase throws.
            UnityPurchasing.SetTestPurchasesSucceed(true);
            try
            {
                container.Resolve<IIAPController>().Purchase(NinjaSku, results.Add);
            }
            finally
            {
                UnityPurchasing.SetTestPurchasesSucceed(false);
            }

            // The callback must run exactly once and report success.
            Assert.Equal(new[] { true }, results);
            // A second Boot on the same folder must find the Ninja skin already owned.
            Assert.True(Boot(dataPath).Resolve<IShopSkinsStorage>().SkinThereIs("Ninja"));
        }

        [Fact]
        public void ARewardedAdThatDoesNotFinishGrantsNothing()
        {
            var container = Boot();
            var battleResults = new BattleResultsController(container.Resolve<IDailyTasksProgressStorage>(), null,
                container.Resolve<ISharedRestartGameDataController>(), container.Resolve<ITranslator>(),
                container.Resolve<INetworkProperties>(), container.Resolve<ISkinsDataProvider>(), container.Resolve<SharedData>(),
                container.Resolve<ICurrencyStorage<ECurrencyType>>(), container.Resolve<IAnalyticsEvents>(),
                container.Resolve<IAds>(), container.Resolve<IShowVideo>(), container.Resolve<IGameStatisticStorage>());
            var view = new RecordingView<EBattleResultsLogicUnit>();
            battleResults.Bind(view);

            view.Binder.InvokeEvent(EBattleResultsLogicUnit.RewardButtonPress);
            Advertisement.SetTestShowResult(ShowResult.Skipped);
            try
            {
                // Neither the first press, made before any test result was set, nor this Skipped
                // press may open the reward window or count an ad watch.
                view.Binder.InvokeEvent(EBattleResultsLogicUnit.RewardButtonPress);
                Assert.DoesNotContain(EBattleResultsLogicUnit.OpenRewardWindow, view.Events);
                Assert.Equal(0, container.Resolve<IGameStatisticStorage>().Get(EStatisticType.AdsWatch));

                Advertisement.SetTestShowResult(ShowResult.Finished);
                // A Finished result must open the reward window and bring the ads watched count to
                // exactly 1.
                view.Binder.InvokeEvent(EBattleResultsLogicUnit.RewardButtonPress);
            }
            finally
            {
                // Reset to null in finally so later tests do not inherit a forced ad result.
                Advertisement.SetTestShowResult(null);
            }

            Assert.Contains(EBattleResultsLogicUnit.OpenRewardWindow, view.Events);
            Assert.Equal(1, container.Resolve<IGameStatisticStorage>().Get(EStatisticType.AdsWatch));
        }

        [Fact]
        public void WhenTheRemoteDownloadFailsTheABTestsAndTheOfferwallUseTheInternalData()
        {
            var log = new List<string>();
            var container = Boot(log: log);
            // A child container binds the lobby offerwall controllers on top of the shared
            // services, the way a scene container would.
            var scene = new DiContainer { Parent = container };
            scene.Bind<IOfferwallInfoController>().To<OfferwallInfoControllerLobby>().AsSingle();
            scene.Bind<IOfferwallWindowController>().To<OfferwallWindowController>().AsSingle();
            scene.Bind<IOfferwallController>().To<OfferwallController>().AsSingle();
            var offerwall = scene.Resolve<IOfferwallController>();
            var offerShown = new List<bool>();

            offerwall.Initialization();
            offerwall.SubscribeOfferwallResultState(offerShown.Add);

            Assert.True(container.Resolve<IABTestsExternalDataProvider>().IsLoadFail);
            // Even when the remote load fails, an A/B test start is still logged for
            // landing_area_time_test, using internal data.
            Assert.Contains(log, line => line.Contains("ab_test_start") && line.Contains("landing_area_time_test"));
            Assert.True(container.Resolve<IOfferwallExternalDataProvider>().IsLoadFail);
            // The offer result callback must report true exactly once.
            Assert.Equal(new[] { true }, offerShown);
        }

        [Fact]
        public void APayloadWhoseHashDoesNotMatchIsRefused()
        {
            var container = Boot();
            var encrypt = (EncryptController)container.Resolve<IEncryptController>();
            var security = container.Resolve<ISecurityDataProvider>();
            const string data = "[{\"Id\":2,\"Name\":\"LandingAreaTimeTest\",\"Enabled\":false,\"DefaultGroup\":1}]";
            string encrypted = encrypt.EncryptString(data);

            // The hash is taken over the data plus one trailing space, so it cannot match; the
            // payload is refused and the output is null.
            Assert.False(security.GetDataFromJson($"{{\"hash\":\"{encrypt.GetSaltMD5(data + " ")}\",\"data\":\"{encrypted}\"}}", out string refused));
            Assert.Null(refused);
            // With the hash of the exact data, the payload is accepted and the output equals the
            // original plaintext.
            Assert.True(security.GetDataFromJson($"{{\"hash\":\"{encrypt.GetSaltMD5(data)}\",\"data\":\"{encrypted}\"}}", out string accepted));
            Assert.Equal(data, accepted);
        }

        [Fact]
        public void AnABTestGroupOnceDrawnIsKeptAcrossAReload()
        {
            string dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var firstLog = new List<string>();
            var secondLog = new List<string>();

            int drawn = Boot(dataPath, firstLog).Resolve<IABTestLandingAreaTime>().GroupId;
            int reloaded = Boot(dataPath, secondLog).Resolve<IABTestLandingAreaTime>().GroupId;

            // Only the first boot draws a group and logs ab_test_start; the second boot on the
            // same folder logs none and reads back the same group.
            Assert.Contains(firstLog, line => line.Contains("ab_test_start"));
            Assert.DoesNotContain(secondLog, line => line.Contains("ab_test_start"));
            Assert.Equal(drawn, reloaded);
        }

        [Fact]
        public void DailyTaskProgressAddsUpAndATaskCompletesAtItsFullValue()
        {
            var storage = Boot().Resolve<IDailyTasksProgressStorage>();
            // Task 1 at rank 1 and task 12 at rank 3 are the only slots set, so each AddProgress
            // type below should reach only its matching task.
            storage.SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 1, TaskId = 1 });
            storage.SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 3, TaskId = 12 });

            storage.AddProgress(EDailyTasksType.PlayBattleRoyale);
            storage.AddProgress(EDailyTasksType.PlayBattleRoyale);
            // Adds 7 of the rank 3 task's type, yet rank 3 is expected to stay at 0.
            storage.AddProgress(EDailyTasksType.HitTheTopInBattleRoyale, 7);
            Assert.Equal(2, storage.GetDailyTaskProgressDataByRank(1).Progress);
            Assert.Equal(0, storage.GetDailyTaskProgressDataByRank(3).Progress);

            storage.AddProgress(EDailyTasksType.PlayBattleRoyale, 5);
            storage.AddProgress(EDailyTasksType.HitTheTopInBattleRoyale, 2);
            // 2 plus 5 would be 7, but rank 1 stops at 3, its full value, while adding 2 to rank 3
            // brings it to 3.
            Assert.Equal(3, storage.GetDailyTaskProgressDataByRank(1).Progress);
            Assert.Equal(3, storage.GetDailyTaskProgressDataByRank(3).Progress);
        }
    }
}
