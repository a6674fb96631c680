/*
 * Creates an armor item from a string key.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces
{
    public interface IArmorFactory
    {
        #region Public Methods

        IArmor CreateArmor(string key);

        #endregion
    }
}
