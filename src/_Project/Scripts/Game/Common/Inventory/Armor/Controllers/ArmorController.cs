/*
 * Keeps the local player's armor value and the HUD armor element in step with the player's armor
 * inventory group, treating the item at index 0 as the worn armor. Initialize subscribes to
 * damage, item-add and reorder events. Damage drains the top item and removes it once empty.
 * Adding an item, or such a removal, runs a search for the highest-quantity item and moves it to
 * index 0. Reorder events read index 0 and push its quantity to the model. Initialize must run
 * before any handler or public call, and Dispose detaches the same three handlers.
 */
using System;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Characters;
using ShooterEngine.GameCore.Game.Common.Characters.Avatars.Enums;
using ShooterEngine.GameCore.Game.Common.Characters.Interfaces;
using ShooterEngine.GameCore.Game.Common.Characters.Player.Interfaces;
using ShooterEngine.GameCore.Game.Common.HudController.Enums;
using ShooterEngine.GameCore.Game.Common.HudController.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Enums;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Controllers
{
   public class ArmorController : IArmorController, IDisposable
   {
      private readonly IHudController _hudController;
      private IPlayer _localPlayer;
      /// <summary>
      /// Slot 0 of this group is the armor that absorbs damage and drives the displayed armor
      /// value.
      /// </summary>
      private IInventoryGroupAdvanced<IArmor> _armorGroup; 
      
      public ArmorController(IHudController hudController)
      {
         _hudController = hudController;
      }
      
      /// <summary>
      /// Dispose and every handler dereference the fields set here, so this must run first.
      /// </summary>
      public void Initialize(IPlayer localPlayer)
      {
         _localPlayer = localPlayer;
         _armorGroup = _localPlayer.Inventory.Armor;
         _localPlayer.Model.OnTakeDamage += OnTakeDamage;
         _armorGroup.OnAddItem += OnAddItem;
         _armorGroup.OnChangeOrder += OnChangeOrder;
      }

      private void OnTakeDamage(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int damage)
      {
         // Death-area damage ignores armor entirely and leaves its quantity untouched.
         if (damageType == EDamageType.DeathArea)
            return;
         
         // GetItem(0) runs before the count check, so the null test is what covers an empty group
         // here.
         var topArmor = _armorGroup.GetItem(0);
         if (_armorGroup.ItemsCount == 0 || topArmor == null)
            return;
         
         topArmor.Data.ChangeQuantity(-damage);
         _armorGroup.OnChangeItemQuantity(topArmor);
         // Checking at or below zero also catches damage larger than the remaining quantity; the
         // emptied item is dropped and FindAndSelectBestArmor promotes the next best one or clears
         // the display.
         if (topArmor.Data.Quantity <= 0)
         {
            _armorGroup.Remove(topArmor);
            FindAndSelectBestArmor();
         }
      }

      private void OnAddItem(IArmor inventoryItem, int index)
      {
         FindAndSelectBestArmor();
      }

      /// <summary>
      /// The swapped indices are ignored; only whatever now sits at slot 0 matters.
      /// </summary>
      private void OnChangeOrder(int indexA, int indexB)
      {
         var playerArmor = _armorGroup.GetItem(0);
         if (playerArmor == null)
         {
            _localPlayer.Model.SetArmor(0);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
         }
         else
         {
            _localPlayer.Model.SetArmor(playerArmor.Quantity);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, true);
         }
      }
      
      /// <summary>
      /// A linear scan keeps the item with the strictly greatest Quantity, so on ties the earliest
      /// wins; for quantities 20, 50, 35 the 50 is chosen and transposed with the 20.
      /// </summary>
      public void FindAndSelectBestArmor()
      {
         if (_armorGroup.ItemsCount == 0)
         {
            _localPlayer.Model.SetArmor(0);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            return;
         }

         var armors = _armorGroup.GetContainsItems();
         var bestArmor = armors.FirstOrDefault();
         foreach (var armor in armors)
         {
            if (armor.Quantity > bestArmor.Quantity)
            {
               bestArmor = armor;
            }
         }

         if (_armorGroup.GetIndexByItem(bestArmor) != 0)
         {
            // The partner is the first enumerated item other than the best one; an index of -1
            // means it is not in the group, and no transpose happens.
            var currentArmor = armors.FirstOrDefault(i => i != bestArmor);
            var currentIndex = _armorGroup.GetIndexByItem(currentArmor);
            if (currentIndex > -1)
            {
               _armorGroup.Transpose(bestArmor, currentArmor);
            }
         }

         // Slot 0 is read again after the possible transpose, and its quantity becomes the
         // player's armor.
         var topArmor = _armorGroup.GetItem(0);
         _localPlayer.Model.SetArmor(topArmor.Quantity);
         _hudController.SetElementState(EHudControllerElement.PlayerArmor, true);
      }
      
      public void Dispose()
      {
         _localPlayer.Model.OnTakeDamage -= OnTakeDamage;
         _armorGroup.OnAddItem -= OnAddItem;
         _armorGroup.OnChangeOrder -= OnChangeOrder;
      }
   }
}
