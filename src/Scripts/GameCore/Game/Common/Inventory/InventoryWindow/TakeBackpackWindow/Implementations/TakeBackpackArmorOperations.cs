/*
 * Sorts the armor item views of the take-backpack window into four lists, one per item state, and
 * keeps each view's own state in step with the list that holds it. Selecting or deselecting a view
 * goes through OnChange, which checks the inventory's free armor slots. When the selected views
 * fill those slots, every Normal view becomes Disabled. Deselecting one turns the Disabled views
 * back to Normal.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackArmorOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;
        /// <summary>
        /// Every state has a list from construction on, so indexing by state never misses a key;
        /// SetViewState keeps each view in at most one list.
        /// </summary>
        private readonly IDictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> _armorViewsDictionary;


        public TakeBackpackArmorOperations(IInventory inventory)
        {
            _inventory = inventory;
            _armorViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>>
            {
                {EInventoryGroupBackpackItemState.Selected, new List<TakeBackpackItemView>()},
                {EInventoryGroupBackpackItemState.Normal, new List<TakeBackpackItemView>()},
                {EInventoryGroupBackpackItemState.Disabled, new List<TakeBackpackItemView>()},
                {EInventoryGroupBackpackItemState.DisabledSelected, new List<TakeBackpackItemView>()}
            };
        }

        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            // Read on every call, so the limit follows the inventory's current free armor
            // capacity.
            var freeCountOfAmmoToPut = _inventory.Armor.FreeCount;

            if (isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);
                
                var selectedCount = _armorViewsDictionary[EInventoryGroupBackpackItemState.Selected].Count;
                
                // Checks for exact equality: with a free count of 2, the second selection makes
                // the Selected count 2 and disables every remaining Normal view.
                if (selectedCount == freeCountOfAmmoToPut)
                    SetStateForList(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
            }
            else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                // Deselecting frees a slot, so every Disabled view becomes selectable again;
                // DisabledSelected views stay as they are.
                SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            }
        }

        public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState);
            // Updates the view first, then its list membership, so both agree when this returns.
            MoveItemViewInBackpackDictionary(backpackItemState, itemView);
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
        {
            // Iterates a copy because SetViewState removes each view from this very list, and
            // changing a list while enumerating it throws.
            foreach (var itemView in _armorViewsDictionary[fromState].ToList())
            {
                SetViewState(itemView, toState);
            }
        }

        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName,
            TakeBackpackItemView itemView)
        {
            // Adds without removing the view from other lists or setting its state, and adds again
            // if the view is already present.
            _armorViewsDictionary[dictionaryName].Add(itemView);
        }

        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (var itemViews in _armorViewsDictionary.Values)
            {
                if (itemViews.Contains(itemView))
                    itemViews.Remove(itemView);
            }
        }

        private void MoveItemViewInBackpackDictionary(EInventoryGroupBackpackItemState listViewType,
            TakeBackpackItemView itemView)
        {
            // Only the lists change, not the dictionary, so iterating the dictionary here is
            // allowed.
            foreach (var itemViewList in _armorViewsDictionary)
            {
                if (itemViewList.Key == listViewType)
                {
                    if (!itemViewList.Value.Contains(itemView))
                        itemViewList.Value.Add(itemView);
                }
                else if (itemViewList.Value.Contains(itemView))
                    itemViewList.Value.Remove(itemView);
            }
        }

        public void UpdateViewStates()
        {
            // Turns Disabled and then Selected views into Normal, which empties both lists;
            // DisabledSelected views are left alone.
            SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
        }

        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return _armorViewsDictionary[state].Count;
        }

        public void Clear()
        {
            // Empties the lists but keeps all four keys, so later lookups still find them.
            foreach (var viewList in _armorViewsDictionary.Values)
            {
                viewList.Clear();
            }
        }
    }
}
