/*
 * Tracks aid-kit item views in the take-backpack window by state and caps how many can be
 * selected. Four lists keyed by state hold the views. SetViewState changes a view's visual state,
 * moves it into the matching list and removes it from the others. OnChange compares the selected
 * count with the inventory's free aid-kit slots: reaching that count disables every normal view,
 * and any deselection re-enables the disabled ones. Views enter through AddItemViewToDictionary
 * and leave through RemoveContainedElementFromAllDictionaries or Clear.
 */
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
    public class TakeBackpackAidKitOperations : ITakeBackpackOperations
    {
        private readonly IInventory _inventory;
        private readonly IDictionary<EInventoryGroupBackpackItemState, IList<TakeBackpackItemView>> _aidKitViewsDictionary;

        public TakeBackpackAidKitOperations(IInventory inventory)
        {
            _inventory = inventory;
            // All four states are created up front, so indexing by any state never misses a key.
            _aidKitViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState ,IList<TakeBackpackItemView>>()
            {
                { EInventoryGroupBackpackItemState.Selected, new List<TakeBackpackItemView>() },
                { EInventoryGroupBackpackItemState.Normal, new List<TakeBackpackItemView>() },
                { EInventoryGroupBackpackItemState.Disabled , new List<TakeBackpackItemView>() },
                { EInventoryGroupBackpackItemState.DisabledSelected , new List<TakeBackpackItemView>() }
            };
        }
        
        public void OnChange(TakeBackpackItemView itemView, bool isSelect)
        {
            // Read on every toggle, so a free count changed elsewhere applies from the next change
            // on.
            var freeCount = _inventory.AidKits.FreeCount;
            
            if (isSelect)
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);
                var countSelected = _aidKitViewsDictionary[EInventoryGroupBackpackItemState.Selected].Count;

                // Equality is tested: with 2 free slots, the second selection moves every Normal
                // view to Disabled, leaving only the two Selected views enabled.
                if (countSelected == freeCount)
                {
                    SetStateForList(EInventoryGroupBackpackItemState.Normal,
                        EInventoryGroupBackpackItemState.Disabled);
                }
            }
            else
            {
                SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
                // Any deselection re-enables every Disabled view, whatever the count;
                // DisabledSelected views are not touched here.
                SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            }
        }

        public void SetViewState(TakeBackpackItemView itemView,
            EInventoryGroupBackpackItemState backpackItemState)
        {
            itemView.SetState(backpackItemState);
            MoveItemViewInBackpackDictionary(backpackItemState, itemView);
        }

        public void SetStateForList(EInventoryGroupBackpackItemState fromState,
            EInventoryGroupBackpackItemState toState)
        {
            // ToList copies the list first, because SetViewState removes each view from this same
            // list during the loop.
            foreach (var itemView in _aidKitViewsDictionary[fromState].ToList())
            {
                SetViewState(itemView, toState);
            }
        }

        public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName,
            TakeBackpackItemView itemView)
        {
            // Adds without checking the other lists or duplicates, unlike
            // MoveItemViewInBackpackDictionary.
            _aidKitViewsDictionary[dictionaryName].Add(itemView);
        }

        public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
        {
            foreach (var item in _aidKitViewsDictionary.Values)
            {
                if (item.Contains(itemView))
                {
                    item.Remove(itemView);
                }
            }
        }

        private void MoveItemViewInBackpackDictionary(
            EInventoryGroupBackpackItemState listViewType, TakeBackpackItemView itemView)
        {
            // One pass adds the view to the target list if it is missing and removes it from every
            // other list, so repeating a call with the same state changes nothing.
            foreach (var item in _aidKitViewsDictionary)
            {
                if (item.Key == listViewType)
                {
                    if (!item.Value.Contains(itemView))
                    {
                        item.Value.Add(itemView);
                    }
                }
                else
                {
                    if (item.Value.Contains(itemView))
                    {
                        item.Value.Remove(itemView);   
                    }
                }
            }
        }

        public void UpdateViewStates()
        {
            // Disabled views are re-enabled before Selected ones are cleared, leaving every
            // tracked view Normal except those in DisabledSelected.
            SetStateForList(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
            SetStateForList(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
        }

        public int GetCountOfState(EInventoryGroupBackpackItemState state)
        {
            return _aidKitViewsDictionary[state].Count;
        }

        public void Clear()
        {
            // Empties the lists without changing the state the views display.
            foreach (var item in _aidKitViewsDictionary.Values)
            {
                item.Clear();
            }
        }
    }
}
