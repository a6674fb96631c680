/*
 * Holds the GrenadeData it was built with; it has no behaviour of its own, and its data can be
 * reassigned.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Controllers
{
   public class Grenade : IGrenade
   {
      public Grenade(GrenadeData grenadeData)
      {
         GrenadeData = grenadeData;
      }

      public GrenadeData GrenadeData { get; set; }
   }
}
