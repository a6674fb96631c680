/*
 * Declares a grenade whose only member is settable GrenadeData; unlike IAmmo and IArmor, it does
 * not extend IInventoryItem.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Interfaces
{
    #region Usings
    using ShooterEngine.GameCore.Game.Common.Inventory.Grenade.Data;
    #endregion

    public interface IGrenade
    {
        #region Properties

        GrenadeData GrenadeData { get; set; }

        #endregion
    }
}
