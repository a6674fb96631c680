/*
 * Item, armor, aid kit and barrel tests. The local StartMatch starts a mode through
 * GameTests.StartMatch, removes all bots, waits 7 s, and then fetches the container again. Shoot
 * fires single shots and is also used by DeathmatchTests. Each test sets up inventory or positions
 * through resolved services, then drives the game with UI commands and waits.
 */
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Barrels.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Bots.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.DropItems.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Implementations;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;
using UnityPlayer;
using Zenject;

namespace GameTests
{
    public class ItemsTests
    {
        private static DiContainer StartMatch(string modeButton)
        {
            GameTests.StartMatch(modeButton).Resolve<IBotManager>().RemoveAllBots();
            Player.Execute("wait 7");
            return GameTests.GameContainer();
        }

        internal static void Shoot(int shots)
        {
            // Each pass fires one shot (press, 0.05 s hold, release) and pauses 0.1 s, so n shots
            // take about 0.15·n s of game time.
            for (var i = 0; i < shots; i++)
            {
                Player.Execute("press _shotButton");
                Player.Execute("wait 0.05");
                Player.Execute("release _shotButton");
                Player.Execute("wait 0.1");
            }
        }

        [Fact]
        public void WalkingOntoABackpackListsItsItemsAndTakesThemIntoTheInventory()
        {
            DiContainer container = StartMatch("_survivalButton");
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            // The four items are serialized and joined with '#' into the content string handed to
            // the drop spawner.
            string items = string.Join("#", new[]
            {
                new InventoryItemData("Pistol", null, EInventoryItemType.Weapon, 1),
                new InventoryItemData("9mm", null, EInventoryItemType.Ammo, 30),
                new InventoryItemData("ARMOR_LIGHT", null, EInventoryItemType.Armor, 50),
                new InventoryItemData("AID_KIT_SMALL", null, EInventoryItemType.AidKit, 1)
            }.Select(i => i.Serialize()));
            Vector3 start = player.Position;
            container.Resolve<IDropItemSpawner>().CreateAndSpawnDropItem(start + Vector3.forward * 6f, items);

            Player.Execute("press _moveStickController");
            Player.Execute("drag _moveStickController 0 80");
            Player.Execute("wait 1");
            Player.Execute("release _moveStickController");
            // One second of walking forward must cover about 5 units (4.7 to 5.3), close enough to
            // the backpack 6 units ahead for its item list to show.
            Assert.InRange(Vector3.Distance(start, player.Position), 4.7f, 5.3f);
            Assert.Contains("TakeBackpackItem/_name: \"Light armor\"", Player.Screen());
            Assert.Contains("TakeBackpackItem/_name: \"Small aid kit\"", Player.Screen());

            // After 2 more seconds the pistol, 30 rounds of 9mm, one aid kit and 50 armor must be
            // in the inventory, and the drop mediator must hold no drops.
            Player.Execute("wait 2");
            Assert.Contains(player.Inventory.Weapons.GetContainsItems(), w => w.Name == "Pistol");
            Assert.Contains(player.Inventory.Ammos.GetContainsItems(), a => a.Name == "9mm" && a.Quantity == 30);
            Assert.Equal(1, player.Inventory.AidKits.ItemsCount);
            Assert.Equal(50, player.Model.Armor);
            Assert.Equal(0, container.Resolve<IDropItemMediator>().Count);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void WhenTheWornArmorIsUsedUpTheNextOneIsWorn()
        {
            DiContainer container = StartMatch("_survivalButton");
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            player.Inventory.Armor.Push(container.Resolve<IInventoryItemFactory>().CreateArmor(player, "ARMOR_LIGHT"));
            player.Inventory.Armor.Push(container.Resolve<IInventoryItemFactory>().CreateArmor(player, "ARMOR_HEAVY"));
            // Light and heavy armor pushed together give 100 armor on the model.
            Assert.Equal(100, player.Model.Armor);

            // The 100 damage must use up only the worn piece: armor falls from 100 to 50 and one
            // armor item remains, now worn.
            player.Model.TakeDamage(100, EHitType.Normal, EDamageType.Weapon, EWeaponType.Rifle, 4, 0);

            Assert.Equal(50, player.Model.Armor);
            Assert.Equal(1, player.Inventory.Armor.ItemsCount);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void AnAidKitRestoresHealthOverItsTimeUpToTheMaximum()
        {
            DiContainer container = StartMatch("_survivalButton");
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            player.Inventory.AidKits.Push(container.Resolve<IInventoryItemFactory>().CreateAidKit(player, "AID_KIT_SMALL"));
            // Hp is lowered to 60 so the kit has room to heal; Hp must still be 60 after 1 s and
            // reach 75 after 3.5 s in total, with the kit consumed.
            player.Model.SetHp(60);

            Player.Execute("click _aidKitButton");
            Player.Execute("wait 1");
            Assert.Equal(60, player.Model.Hp);

            Player.Execute("wait 2.5");
            Assert.Equal(75, player.Model.Hp);
            Assert.Equal(0, player.Inventory.AidKits.ItemsCount);
            Assert.Empty(UnityHost.Exceptions);
        }

        [Fact]
        public void ABarrelExplosionDamagesCharactersInItsRadiusAndNotThoseOutsideIt()
        {
            DiContainer container = StartMatch("_deathmatchButton");
            var player = (IPlayer) container.Resolve<ICharactersStorage>().GetLocalCharacter();
            IBarrelsStorage barrels = container.Resolve<IBarrelsStorage>();
            int count = barrels.Count;
            // From the origin the first four shots are expected to destroy a barrel without
            // hurting the player.
            player.Model.SetPosition(Vector3.zero);

            Shoot(4);
            Assert.Equal(count - 1, barrels.Count);
            Assert.Equal(100, player.Model.Hp);

            // The next barrel is moved 3 units in front, so its explosion reaches the player.
            barrels.GetBarrels().First().SetPosition(player.Position + Vector3.forward * 3f);
            Shoot(4);
            Assert.Equal(count - 2, barrels.Count);
            // With the barrel 3 units away, the expected damage is floor((5 + 1.6 - 3) * 80 / 5) =
            // floor(57.6) = 57, leaving 43 Hp.
            Assert.Equal(100 - Mathf.FloorToInt((5f + 1.6f - 3f) * 80f / 5f), player.Model.Hp);
            Assert.Empty(UnityHost.Exceptions);
        }
    }
}
