/*
 * Shared helpers and core gameplay tests. StartMatch drives the UI from login into a mode's scene
 * on a fresh temporary data path. StartDeathmatch adds bot removal and a 7 s wait. GameContainer
 * reads, through reflection, the DiContainer of the Bootstrapper's current infrastructure, which
 * the other test classes use to resolve game services. The tests here cover shooting and
 * reloading, jumping, damage from a remote player's shot RPC, and leaving a match while capturing
 * analytics output.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Engine.Bootstrapper;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Shared;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Zenject;

namespace GameTests
{
    public class GameTests
    {
        // Logs in, then Battle and a mode's button until the mode's scene is loaded.
        internal static DiContainer StartMatch(string modeButton, string sceneName = "Game")
        {
            // A random folder under the temp path gives each match a fresh data path, so saved
            // currency, tasks and statistics don't carry over between tests.
            Player.Start(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Player.Execute("wait 1");
            Player.Execute("type _nicknameInputField Player42");
            Player.Execute("click _loginButton");
            Player.Execute("wait 2");
            Player.Execute("click _battleGameButton");
            Player.Execute("click SelectModeView/" + modeButton);
            // Polls in 0.1 s steps, up to 80 times (about 8 s of game time), for the scene to
            // become active; the assertion after the loop reports a timeout.
            for (int i = 0; i < 80 && SceneManager.GetActiveScene().name != sceneName; i++)
            {
                Player.Execute("wait 0.1");
            }

            Assert.Equal(sceneName, SceneManager.GetActiveScene().name);
            return GameContainer();
        }

        internal static void StartDeathmatch(bool withBots = false)
        {
            DiContainer container = StartMatch("_deathmatchButton");
            if (!withBots)
            {
                // Bots are removed unless asked for, and the 7 s wait always passes before the
                // caller acts.
                container.Resolve<IBotManager>().RemoveAllBots();
            }

            Player.Execute("wait 7");
        }

        internal static DiContainer GameContainer()
        {
            // Reads the non-public CurrentInfrastructure property from the Bootstrapper found in
            // the scene, then that infrastructure's non-public _container field. If either member
            // is renamed, GetProperty or GetField returns null and this throws. The infrastructure
            // changes with the scene, so callers fetch the container again after a scene change.
            object infrastructure = typeof(BootstrapperTemplate<Bootstrapper>)
                                    .GetProperty("CurrentInfrastructure", BindingFlags.Instance | BindingFlags.NonPublic)
                                    .GetValue(Object.FindObjectOfType<Bootstrapper>());
            return (DiContainer) infrastructure.GetType().GetField("_container", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(infrastructure);
        }

        [Fact]
        public void ThePlayerSpawnsWithTheStartRifleShootsAndReloads()
        {
            StartDeathmatch();
            Assert.NotNull(GameObject.Find("Player_Player42_LOCAL"));
            // A fresh player starts with the rifle's 30 rounds and unlimited reserve; one shot
            // leaves 29, and a reload with 2.1 s of waiting refills to 30.
            Assert.Contains("_currentWeaponBulletCountText: \"30/∞\"", Player.Screen());

            Player.Execute("press _shotButton");
            Player.Execute("wait 0.05");
            Player.Execute("release _shotButton");
            Assert.Contains("_currentWeaponBulletCountText: \"29/∞\"", Player.Screen());

            Player.Execute("click _reloadButton");
            Player.Execute("wait 2.1");
            Assert.Contains("_currentWeaponBulletCountText: \"30/∞\"", Player.Screen());
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheJumpButtonLiftsThePlayerAndHeLandsAgain()
        {
            StartDeathmatch();
            ICharacter player = GameContainer().Resolve<ICharactersStorage>().GetLocalCharacter();
            float ground = player.Position.y;

            // 0.2 s after the jump the player must be more than 0.3 above the ground height, and
            // after 2 more seconds back on it to one decimal place.
            Player.Execute("click _jumpButton");
            Player.Execute("wait 0.2");
            Assert.True(player.Position.y > ground + 0.3f);

            Player.Execute("wait 2");
            Assert.Equal(ground, player.Position.y, 1);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AShotThatHitsACharacterLowersItsHealthByTheWeaponsDamage()
        {
            StartDeathmatch();
            DiContainer container = GameContainer();
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            Vector3 target = player.AvatarTransformPoints.transform.position;

            // A remote enemy is built by hand: a local view with the shared skin name, a child
            // named Model carrying a SkinnedMeshRenderer, BuildRemotePlayer, and a rifle as its
            // current weapon.
            GameObject enemyView = container.Resolve<IPlayerViewsFactory>().CreateLocalViewGameObject(container.Resolve<SharedData>().SkinName);
            new GameObject("Model", typeof(SkinnedMeshRenderer)).transform.SetParent(enemyView.transform);
            IPlayer enemy = container.Resolve<IPlayerBuilder>().BuildRemotePlayer("Enemy", enemyView);
            enemy.WeaponsContainer.SetCurrentWeapon(container.Resolve<IInventoryItemFactory>().CreateWeapon(enemy, "Rifle"));
            // The enemy stands 5 units in front of the player's avatar point, so a shot along
            // Vector3.back heads at the player.
            enemyView.transform.position = target + Vector3.forward * 5f;

            enemyView.GetComponent<PhotonView>().RPC("OnWeaponShot", PhotonTargets.All, enemyView.transform.position, Vector3.back, PhotonNetwork.time);

            // Hp starts at 100 and must drop by exactly the rifle's Damage from one hit.
            Assert.Equal(100 - enemy.WeaponsContainer.CurrentWeapon.WeaponData.Damage, player.Model.Hp);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void TheExitButtonLeavesTheMatchForTheLobbyAndLogsTheBattlesStartAndFinish()
        {
            var log = new List<string>();
            // Every output line is captured for the analytics checks; Output is set back to
            // Console.WriteLine before the assertions.
            UnityHost.Output = log.Add;
            StartDeathmatch();
            Player.Execute("wait 3");

            Player.Execute("click _exitButton");
            Assert.Contains("_messageText: \"Leave the battle?\"", Player.Screen());
            Player.Execute("click MessageBoxControllerView/_actionButton");
            Player.Execute("wait 2");
            UnityHost.Output = System.Console.WriteLine;

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Single(log, line => line.StartsWith("[Analytics] battle_start {") && line.Contains("\"current_mode\":\"Deathmatch\""));
            string finish = Assert.Single(log, line => line.StartsWith("[Analytics] battle_finish {"));
            // The battle id must be a 36-character string of hex digits and dashes; the 7 s waited
            // in StartDeathmatch and the 3 s here add up to the expected duration of 10.
            Assert.Matches("\"battle_id\":\"[0-9a-f-]{36}\".*\"duration\":10,\"finish_reason\":\"leave\"", finish);
            Assert.Contains("\"avg_fps\":30,\"avg_ping\":33,\"max_ping\":33,\"current_mode\":\"Deathmatch\"", finish);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
