/*
 * A single Polygon test. StartPolygon starts a match whose scene is named Polygon and waits 7 s.
 * The player then walks to a backpack, takes a BenelliM4 and holds fire for 20 s. Shots fired are
 * counted from the drop of the 12mm reserve below 999999. More than two magazines' worth shows
 * that reloads kept drawing on the reserve, and at least one kill shows that shots hit the
 * training bots.
 */
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;
using UnityPlayer;
using Zenject;

namespace GameTests
{
    public class PolygonTests
    {
        private static ICharacter StartPolygon()
        {
            DiContainer container = GameTests.StartMatch("_polygonButton", "Polygon");
            Player.Execute("wait 7");
            return container.Resolve<ICharactersStorage>().GetLocalCharacter();
        }

        [Fact]
        public void InPolygonTheAmmoOfAWeaponPickedUpDoesNotRunOutAndItsShotsKillTrainingBots()
        {
            ICharacter player = StartPolygon();

            Player.Execute("press _moveStickController");
            Player.Execute("drag _moveStickController 0 80");
            Player.Execute("wait 0.35");
            Player.Execute("release _moveStickController");
            // After walking forward for 0.35 s and a 0.5 s pause, the take list must offer the
            // item to select and take.
            Player.Execute("wait 0.5");
            Player.Execute("click TakeBackpackItem/_selectItemButton");
            Player.Execute("click TakeBackpackWindowView/_takeButton");
            Assert.Equal("BenelliM4", player.WeaponsContainer.CurrentWeapon.Name);
            Assert.Contains("_currentWeaponBulletCountText: \"6/∞\"", Player.Screen());

            Player.Execute("press _shotButton");
            Player.Execute("wait 20");
            Player.Execute("release _shotButton");

            int shotsFired = 999999 - player.Inventory.Ammos.GetContainsItems().Single(a => a.Name == "12mm").Quantity;
            // More than 12 shots means more than two 6-round magazines were fired.
            Assert.True(shotsFired > 2 * 6, $"{shotsFired} shots");
            // When firing stops the magazine may hold anything from 0 to 6 rounds, while the
            // reserve still shows ∞.
            Assert.Matches("_currentWeaponBulletCountText: \"[0-6]/∞\"", Player.Screen());
            Assert.True(player.StatisticContainer.Kills > 0);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
