/*
 * Declares creation of drop items. There are two start-item overloads: one takes no arguments, and
 * the other places the item at a position with a string value. A character-item method takes the
 * same position and value pair.
 */
namespace ShooterEngine.GameCore.Game.Common.DropItems.Interfaces
{
    #region Usings
    using ShooterEngine.GameCore.Game.Common.DropItems.Items.Interfaces;
    using UnityEngine;
    #endregion

    public interface IDropItemFactory
    {
        #region Public Methods

        IDropItem CreateDropStartItem();

        IDropItem CreateDropStartItem(Vector3 position, string value);

        IDropItem CreateDropCharacterItem(Vector3 position, string value);

        #endregion
    }
}
