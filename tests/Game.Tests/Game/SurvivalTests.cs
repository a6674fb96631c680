/*
 * Survival tests built on PlaySurvivalToItsResults. It starts a match, cuts the bots to two, and
 * clicks the airdrop button until the player is above 50 units, then waits for the landing.
 * Optionally the player kills one bot while the other dies in the death area. Finally the player
 * dies in the death area, and the room name is returned. The tests check rank, reward and its
 * single payment, daily task progress, the return to the lobby, and that Play again passes through
 * Loading into a new room.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.GameRound.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.Enums;
using ShooterEngine.General.GameStatistic.Enums;
using ShooterEngine.General.GameStatistic.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Zenject;

namespace GameTests
{
    public class SurvivalTests
    {
        /// <summary>
        /// Resolves from the current container on every call, because the container changes with
        /// the scene.
        /// </summary>
        private static int Soft() => GameTests.GameContainer().Resolve<ICurrencyStorage<ECurrencyType>>().GetCurrency(ECurrencyType.Soft);

        // Two bots of the room's bots are kept; landing area (its time has an AB test), airplane, the Airdrop button shows and works in
        // the jump area, parachute to the ground, then the player dies as in the death area (or kills a bot, whose reward grows with the
        // round's time passed, and the other bot dies in the death area). The rank 2 daily task is "Kill 10 enemies in Battle Royale".
        private static string PlaySurvivalToItsResults(bool playerWins = false)
        {
            DiContainer container = GameTests.StartMatch("_survivalButton");
            // Rank 2 gets task 6; a kill by the player must raise its progress to 1, and a match
            // without kills must leave it at 0.
            container.Resolve<IDailyTasksProgressStorage>().SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 2, TaskId = 6 });
            IBotManager botManager = container.Resolve<IBotManager>();
            // A fresh room is expected to hold 29 bots, and all but two are removed at random.
            Assert.Equal(29, botManager.BotsCount);
            while (botManager.BotsCount > 2)
            {
                botManager.RemoveRandomBot();
            }

            ICharacter player = GameTests.GameContainer().Resolve<ICharactersStorage>().GetLocalCharacter();
            string room = PhotonNetwork.room.Name;
            Assert.DoesNotContain("_airdropButton", Player.Screen());
            // Clicks the airdrop button once a second, up to 60 times, until the player is above
            // 50 units.
            for (int second = 0; second < 60 && player.Position.y < 50f; second++)
            {
                Player.Execute("wait 1");
                Player.Execute("click _airdropButton");
                Player.Execute("wait 0.1");
            }

            Assert.True(player.Position.y > 50f);
            // Twelve seconds of descent must bring the player below 2 units.
            Player.Execute("wait 12");
            Assert.True(player.Position.y < 2f);

            if (playerWins)
            {
                IBot[] bots = botManager.GetBots().ToArray();
                player.Inventory.Weapons.Push(container.Resolve<IInventoryItemFactory>().CreateWeapon(player, "Pistol"));
                // The time passed is read before the kill, because the kill's reward is computed
                // from it.
                float timePassed = container.Resolve<IGameRoundController>().GetTimePassed();
                bots[0].Model.TakeDamage(bots[0].Model.Hp, EHitType.Normal, EDamageType.Weapon, EWeaponType.Pistol, 4, player.Id);
                // The second bot dies from death area damage with its own id as the source, so no
                // one is credited.
                bots[1].Model.TakeDamage(bots[1].Model.Hp, EHitType.Normal, EDamageType.DeathArea, EWeaponType.None, 0, bots[1].Id);
                Player.Execute("wait 8");
                Assert.InRange(timePassed, 10f, 60f);
                // Expected balance is ceil(10 * t * 0.1 + 20); for example, t = 25 s gives 25 + 20
                // = 45.
                Assert.Equal(Mathf.CeilToInt(10 * timePassed * 0.1f + 20), Soft());
            }

            player.Model.TakeDamage(player.Model.Hp, EHitType.Normal, EDamageType.DeathArea, EWeaponType.None, 0, player.Id);
            Player.Execute("wait 8");
            return room;
        }

        [Fact]
        public void ASurvivalMatchEndsWithTheResultsAndTheRewardPaidOnce()
        {
            PlaySurvivalToItsResults();
            int reward = Soft();

            // With both bots alive at his death, the player ranks #3 and is paid 20, and task 6
            // gains no progress.
            Assert.Equal(20, reward);
            Assert.Equal(0, GameTests.GameContainer().Resolve<IDailyTasksProgressStorage>().GetDailyTaskProgressDataByRank(2).Progress);
            Assert.Contains("_rankText: \"#3\"", Player.Screen());
            Assert.Contains($"_rewardText: \"{reward}\"", Player.Screen());

            Player.Execute("wait 5");
            Player.Execute("click _battleResultsTable/_closeButton");
            Player.Execute("wait 2");

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            // Closing the results and reaching the lobby must not pay again, and the match must
            // count as one game and one loss.
            Assert.Equal(reward, Soft());
            Assert.Equal(1, GameTests.GameContainer().Resolve<SharedData>().GamesCount);
            Assert.Equal(1, GameTests.GameContainer().Resolve<IGameStatisticStorage>().Get(EStatisticType.GameLose));
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AWinFollowedByADeathInTheDeathAreaPaysOnce()
        {
            PlaySurvivalToItsResults(true);
            Assert.Equal(1, GameTests.GameContainer().Resolve<IDailyTasksProgressStorage>().GetDailyTaskProgressDataByRank(2).Progress);

            Assert.Contains("_rankText: \"Top #1\"", Player.Screen());
            // After the win and then the death, the reward shown equals the whole balance, so it
            // was paid once.
            Assert.Contains($"_rewardText: \"{Soft()}\"", Player.Screen());
            Player.Execute("click _battleResultsTable/_closeButton");
            Player.Execute("wait 2");
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void PlayAgainRestartsThroughTheLoadingSceneIntoANewRoom()
        {
            string firstRoom = PlaySurvivalToItsResults();
            var scenes = new List<string>();
            // The handler is added after the match, so only scenes loaded by Play again are
            // recorded.
            SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);

            Player.Execute("click _battleResultsTable/_okButton");
            Player.Execute("wait 3");

            // The first scene loaded must be Loading and the last Game, in a room with a different
            // name and still in Survival mode.
            Assert.Equal("Loading", scenes.First());
            Assert.Equal("Game", scenes.Last());
            Assert.NotEqual(firstRoom, PhotonNetwork.room.Name);
            Assert.Equal(EGameMode.Survival, GameTests.GameContainer().Resolve<Network.Interfaces.INetworkRoomDataProvider<EGameMode>>().GetGameMode());
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
