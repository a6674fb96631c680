/*
 * Builds grenades by looking up GrenadeData for a key through the injected provider and wrapping
 * it in a new Grenade, so every call yields a distinct object.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Data;
using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Controllers
{
   public class GrenadeFactory : IGrenadeFactory
   {
      private readonly IGrenadeDataProvider _dataProvider;

      public GrenadeFactory(IGrenadeDataProvider dataProvider)
      {
         _dataProvider = dataProvider;
      }
      
      public IGrenade CreateGrenade(string key)
      {
         var grenadeData = _dataProvider.GetGrenadeData(key);
         return new Grenade(grenadeData);
      }
   }
}
