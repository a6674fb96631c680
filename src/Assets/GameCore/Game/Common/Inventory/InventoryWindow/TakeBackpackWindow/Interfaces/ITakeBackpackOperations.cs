/*
 * Declares the operations a take-backpack window uses to track item views by state. Views are
 * filed into collections keyed by EInventoryGroupBackpackItemState and can be removed from all of
 * them at once. They can be moved to a new state one at a time or as a group from one state to
 * another, and the collections can be counted per state and cleared.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using UnityEngine;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces
{
    public interface ITakeBackpackOperations
    {
        void OnChange(TakeBackpackItemView itemView, bool isSelect);

        void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState);

        void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState);

        void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView);

        void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView);

        void UpdateViewStates();
        int GetCountOfState(EInventoryGroupBackpackItemState state);
        void Clear();
    }
}
