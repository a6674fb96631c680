/*
 * End-to-end deathmatch tests driven through UnityPlayer commands. Each starts a match with
 * GameTests.StartDeathmatch, which removes the room's bots by default, then resolves game services
 * from the scene's DiContainer and spawns bots where needed. The tests act by pressing or dragging
 * UI controls or by calling models directly, and they advance game time with "wait". Each ends by
 * asserting screen text and model state, and that UnityHost recorded no exceptions.
 */
using System;
using System.Linq;
using Engine.Extensions.CurrencyStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.AI.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using ShooterEngine.GameCore.Shared;
using ShooterEngine.General.DailyTasks.General.Data;
using ShooterEngine.General.DailyTasks.General.Interfaces;
using ShooterEngine.General.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Zenject;

namespace GameTests
{
    public class DeathmatchTests
    {
        /// <summary>
        /// The first test expects a bot placed here to have no target; it also serves as the
        /// killer's position so that bot stays out of the player's way.
        /// </summary>
        private static readonly Vector3 FarAway = new Vector3(0f, 0f, 300f);

        /// <summary>
        /// Creates a deathmatch bot through IBotManager, then moves its avatar, so tests choose
        /// where bots stand instead of using spawn points.
        /// </summary>
        private static IBot SpawnBot(DiContainer container, Vector3 position)
        {
            IBot bot = container.Resolve<IBotManager>().CreateSpawnDetmatchBot(true);
            bot.ControllersContainer.AvatarController.SetPosition(position);
            return bot;
        }

        /// <summary>
        /// Polls the condition between 0.1 s waits, at most 30 times, so it gives up after about 3
        /// s of game time; it never asserts, so callers check the result afterwards.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 30 && !condition(); i++)
            {
                Player.Execute("wait 0.1");
            }
        }

        [Fact]
        public void ABotThatSeesATargetAttacksItAndOneWithNoneMoves()
        {
            GameTests.StartDeathmatch();
            DiContainer container = GameTests.GameContainer();
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            // Placed 10 units from the player along world forward, close enough that the attacker
            // is expected to lock onto the player.
            IBot attacker = SpawnBot(container, player.Position + Vector3.forward * 10f);
            attacker.AiModel.SetLockTargetDispersion(0.05f);
            IBot loner = SpawnBot(container, FarAway);

            WaitUntil(() => attacker.AiModel.CurrentAiAimState == EBotAiState.AttacksTarget);
            Assert.Same(player, attacker.AiModel.TargetCharacter);
            WaitUntil(() => player.Model.Hp < player.Model.MaxHp);
            Assert.True(player.Model.Hp < player.Model.MaxHp);

            // After one more second, the loner with no target must have chosen a destination and
            // moved more than 3 units from where it was placed.
            Player.Execute("wait 1");
            Assert.Null(loner.AiModel.TargetCharacter);
            Assert.NotNull(loner.AiModel.TargetPosition);
            Assert.True(Vector3.Distance(FarAway, loner.Position) > 3f);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ABotKilledByThePlayerCountsInThePlayersKills()
        {
            GameTests.StartDeathmatch();
            DiContainer container = GameTests.GameContainer();
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            // The bot stands 5 units along the camera's view but at the player's height, so a shot
            // straight ahead hits it; with Hp set to 1, one hit kills.
            Transform camera = Camera.main.transform;
            Vector3 inSight = camera.position + camera.forward * 5f;
            IBot bot = SpawnBot(container, new Vector3(inSight.x, player.Position.y, inSight.z));
            bot.Model.SetHp(1);

            // A press, a 0.05 s hold and a release fire a single shot.
            Player.Execute("press _shotButton");
            Player.Execute("wait 0.05");
            Player.Execute("release _shotButton");

            Assert.False(bot.Model.IsLive);
            Assert.Equal(1, player.StatisticContainer.Kills);
            Assert.Contains("_killedText: \"Kills: 1\"", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void DraggingTheAimPadTurnsThePlayerSoItsShotHitsWhatItNowFaces()
        {
            GameTests.StartDeathmatch();
            DiContainer container = GameTests.GameContainer();
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            Transform camera = Camera.main.transform;
            // A point 8 units out, 24 degrees right of the current view; the horizontal drag of 80
            // must turn the camera to a yaw of 24, which puts that point straight ahead only if
            // the view started at a yaw of 0.
            Vector3 rightOfSight = camera.position + Quaternion.Euler(0f, 24f, 0f) * camera.forward * 8f;

            Player.Execute("drag _aimTouchControll 80 0");
            Player.Execute("wait 0.2");
            // xUnit compares the two floats rounded to 1 decimal place.
            Assert.Equal(24f, camera.eulerAngles.y, 1);

            IBot bot = SpawnBot(container, new Vector3(rightOfSight.x, player.Position.y, rightOfSight.z));
            bot.Model.SetHp(1);
            Player.Execute("press _shotButton");
            Player.Execute("wait 0.05");
            Player.Execute("release _shotButton");

            Assert.False(bot.Model.IsLive);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ThePlayerRespawnsAfterADeath()
        {
            GameTests.StartDeathmatch();
            DiContainer container = GameTests.GameContainer();
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            IBot killer = SpawnBot(container, FarAway);

            // Damage equal to MaxHp kills outright, and the killer's Id as the source lets the
            // death screen name the killer and the rifle.
            player.Model.TakeDamage(player.Model.MaxHp, EHitType.Normal, EDamageType.Weapon, EWeaponType.Rifle, 4, killer.Id);
            Assert.False(player.Model.IsLive);
            Assert.Contains("KILLED YOU WITH RIFLE", Player.Screen());

            // After 8 s the player must be back at full health, with one death counted and the
            // rifle's full 30-round magazine.
            Player.Execute("wait 8");

            Assert.Equal(player.Model.MaxHp, player.Model.Hp);
            Assert.Equal(1, player.StatisticContainer.Deaths);
            Assert.Contains("_currentWeaponBulletCountText: \"30/∞\"", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ThePlayerKilledByHisOwnBarrelRespawnsAndCountsNoKill()
        {
            GameTests.StartDeathmatch();
            DiContainer container = GameTests.GameContainer();
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            // With the player at the origin on 1 Hp and a barrel moved 3 units in front, four
            // shots are expected to blow the barrel up and kill the player with his own explosion.
            player.Model.SetPosition(Vector3.zero);
            player.Model.SetHp(1);
            // Rank 2 gets task 7, and the self-kill must leave its progress at 0.
            container.Resolve<IDailyTasksProgressStorage>().SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 2, TaskId = 7 });
            container.Resolve<IBarrelsStorage>().GetBarrels().First().SetPosition(player.Position + Vector3.forward * 3f);

            ItemsTests.Shoot(4);
            Assert.False(player.Model.IsLive);
            Player.Execute("wait 8");

            Assert.Equal(player.Model.MaxHp, player.Model.Hp);
            Assert.Equal(0, container.Resolve<IDailyTasksProgressStorage>().GetDailyTaskProgressDataByRank(2).Progress);
            Assert.Empty(UnityHost.Exceptions);
        }

        // The round's time (RoomRoundDurationDeathmatch) runs out; the daily tasks are the Deathmatch ones (ids 2 and 13).
        [Fact]
        public void TheRoundsEndShowsTheResultsPaysOnceAndTheDailyTasksMoveAndAreKeptAfterARestart()
        {
            GameTests.StartDeathmatch();
            DiContainer container = GameTests.GameContainer();
            // Tasks 2 and 13 go to ranks 1 and 3; their progress is checked on the lobby screen
            // after the game restarts.
            container.Resolve<IDailyTasksProgressStorage>().SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 1, TaskId = 2 });
            container.Resolve<IDailyTasksProgressStorage>().SetDailyTaskProgressData(new DailyTaskProgressData { Rank = 3, TaskId = 13 });
            Vector3 inSight = Camera.main.transform.position + Camera.main.transform.forward * 5f;
            // One bot on 1 Hp straight ahead dies to a single shot; removing all bots afterwards
            // leaves the player alone, first with one kill.
            SpawnBot(container, new Vector3(inSight.x, container.Resolve<ICharactersStorage>().GetLocalCharacter().Position.y, inSight.z)).Model.SetHp(1);
            ItemsTests.Shoot(1);
            container.Resolve<IBotManager>().RemoveAllBots();

            // Waiting 300 s lets the round's time run out, after which the results show rank,
            // kills and a reward of 15.
            Player.Execute("wait 300");
            Assert.Contains("_rankText: \"Top #1\"", Player.Screen());
            Assert.Contains("_killsText: \"1\"", Player.Screen());
            Assert.Contains("_rewardText: \"15\"", Player.Screen());
            Player.Execute("click _battleResultsTable/_closeButton");
            Player.Execute("wait 2");

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            // The 15 shown on the results is paid once into soft currency, and the games count
            // becomes 1.
            Assert.Equal(15, container.Resolve<ICurrencyStorage<ECurrencyType>>().GetCurrency(ECurrencyType.Soft));
            Assert.Equal(1, container.Resolve<SharedData>().GamesCount);
            // The persistent data path is kept and passed to Player.Start, so the restarted game
            // reads the same saved data and the task progress survives.
            string dataPath = Application.persistentDataPath;
            UnityHost.Quit();
            Player.Start(dataPath);
            Player.Execute("wait 1");
            Player.Execute("click _loginButton");
            Player.Execute("wait 2");
            Assert.Contains("DailyTask/_progressText: \"1/3\"", Player.Screen());
            Assert.Contains("DailyTask/_progressText: \"1/1\"", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
