/*
 * Declares the armor data source. LoadData takes a JSON path, and entries then come back by key or
 * all together; unlike ammo and grenades, there is no random-key call.
 */
namespace ShooterEngine.GameCore.Game.Common.Inventory.Armor.Interfaces
{
    #region Usings
    using System.Collections.Generic;
    using ShooterEngine.GameCore.Game.Common.Inventory.Armor.Data;
    #endregion
    public interface IArmorDataProvider
    {
        #region Public Methods

        void LoadData(string armorJsonPath);

        ArmorData GetArmorData(string armorKey);

        IEnumerable<ArmorData> GetAllArmorsData();

        #endregion
    }
}
