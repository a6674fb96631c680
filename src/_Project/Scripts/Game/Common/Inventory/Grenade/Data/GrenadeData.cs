/*
 * Property bag that LitJson fills per JSON entry, matching keys to these property names.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Data
{
   public class GrenadeData
   {
      public int Id { get; set; }
      public string Name { get; set; }
      public string Type { get; set; }
      public int Damage { get; set;}
      public int Cooldown { get; set; }
   }
}
