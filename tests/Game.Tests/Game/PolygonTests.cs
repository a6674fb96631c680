using System.IO;
using System.Linq;
using System.Reflection;
using Engine.Bootstrapper;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Zenject;

namespace GameTests
{
    public class PolygonTests
    {
        private static ICharacter StartPolygon()
        {
            Player.Start(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Player.Execute("wait 1");
            Player.Execute("type _nicknameInputField Player42");
            Player.Execute("click _loginButton");
            Player.Execute("wait 2");
            Player.Execute("click _battleGameButton");
            Player.Execute("click SelectModeView/_polygonButton");
            Player.Execute("wait 8");
            Assert.Equal("Polygon", SceneManager.GetActiveScene().name);
            object infrastructure = typeof(BootstrapperTemplate<Bootstrapper>)
                                    .GetProperty("CurrentInfrastructure", BindingFlags.Instance | BindingFlags.NonPublic)
                                    .GetValue(Object.FindObjectOfType<Bootstrapper>());
            var container = (DiContainer) infrastructure.GetType().GetField("_container", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(infrastructure);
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
            Player.Execute("wait 0.5");
            Player.Execute("click TakeBackpackItem/_selectItemButton");
            Player.Execute("click TakeBackpackWindowView/_takeButton");
            Assert.Equal("BenelliM4", player.WeaponsContainer.CurrentWeapon.Name);
            Assert.Contains("_currentWeaponBulletCountText: \"6/∞\"", Player.Screen());

            Player.Execute("press _shotButton");
            Player.Execute("wait 20");
            Player.Execute("release _shotButton");

            int shotsFired = 999999 - player.Inventory.Ammos.GetContainsItems().Single(a => a.Name == "12mm").Quantity;
            Assert.True(shotsFired > 2 * 6, $"{shotsFired} shots");
            Assert.Matches("_currentWeaponBulletCountText: \"[0-6]/∞\"", Player.Screen());
            Assert.True(player.StatisticContainer.Kills > 0);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
