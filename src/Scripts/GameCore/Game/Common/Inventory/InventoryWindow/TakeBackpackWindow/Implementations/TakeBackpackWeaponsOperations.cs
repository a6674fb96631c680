/*
 * Tracks which state each backpack weapon item view is in within the take-from-backpack window,
 * and decides which views may still be picked. Views are grouped in four state buckets, each
 * mapping an item name to that name's views. SetViewState changes a view's displayed state and
 * moves it to the matching bucket in one step. OnChange reacts to one selection toggle by
 * comparing the inventory weapon group's free and maximum counts, while UpdateViewStates rebuilds
 * all states from the equipped weapons and the DisabledSelected views. Clear drops every name so
 * the buckets can be filled again.
 */
using System.Collections.Generic;
using System.Linq;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views;
using ShooterEngine.GameCore.Game.Common.Inventory.Structure.Interfaces;
using ShooterEngine.GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace ShooterEngine.GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations
{
  public class TakeBackpackWeaponsOperations : ITakeBackpackOperations
  {
    public TakeBackpackWeaponsOperations(IInventory inventory)
    {
      _inventory = inventory;
      // Every state gets its bucket here, so indexing the outer dictionary by any state always
      // finds one; the name keys inside are added later by AddItemViewToDictionary.
      _weaponsViewsDictionary = new Dictionary<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>>
      {
        { EInventoryGroupBackpackItemState.Selected, new Dictionary<string, IList<TakeBackpackItemView>>() },
        { EInventoryGroupBackpackItemState.Normal, new Dictionary<string, IList<TakeBackpackItemView>>() },
        { EInventoryGroupBackpackItemState.Disabled, new Dictionary<string, IList<TakeBackpackItemView>>() },
        { EInventoryGroupBackpackItemState.DisabledSelected, new Dictionary<string, IList<TakeBackpackItemView>>() }
      };
    }

    /// <summary>
    /// Applies the toggled view's own state first, then adjusts the other views, so every count
    /// read below already includes the toggled view.
    /// </summary>
    public void OnChange(TakeBackpackItemView itemView, bool isSelect)
    {
      int freeCount = _inventory.Weapons.FreeCount;
      int maxItemsCount = _inventory.Weapons.MaxItemsCount;
      bool flag = isSelect;
      if (flag)
      {
        SetViewState(itemView, EInventoryGroupBackpackItemState.Selected);
        // With free count below the maximum, every Normal view is disabled, whatever its name.
        bool flag2 = freeCount < maxItemsCount;
        if (flag2)
        {
          SetStateForDictionary(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
        }
        else
        {
          bool flag3 = freeCount == maxItemsCount;
          if (flag3)
          {
            // With free count equal to the maximum, the number of selected views decides. For
            // example, with a maximum of 3 and two selected views, only Normal views sharing the
            // toggled view's name are disabled; a third selection disables every Normal view.
            // Above the maximum, neither branch runs.
            int viewsCount = GetViewsCount(EInventoryGroupBackpackItemState.Selected);
            bool flag4 = viewsCount < maxItemsCount;
            if (flag4)
            {
              // This name lookup in the Normal bucket succeeds because SetViewState just
              // registered the name in every bucket.
              SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][itemView.Name], EInventoryGroupBackpackItemState.Disabled);
            }
            else
            {
              bool flag5 = viewsCount == maxItemsCount;
              if (flag5)
              {
                SetStateForDictionary(EInventoryGroupBackpackItemState.Normal, EInventoryGroupBackpackItemState.Disabled);
              }
            }
          }
        }
      }
      else
      {
        // Order matters: names with no selected view left are re-enabled first, then names already
        // held in the inventory are disabled again, so equipped weapons do not end up Normal.
        SetViewState(itemView, EInventoryGroupBackpackItemState.Normal);
        SetDisabledToNormalDependingOnSelectedViews();
        SetNormalToDisabledDependingOnEquipedWeapons();
      }
    }

    /// <summary>
    /// Changing the shown state and the bucket together keeps each bucket matching what its views
    /// display.
    /// </summary>
    public void SetViewState(TakeBackpackItemView itemView, EInventoryGroupBackpackItemState backpackItemState)
    {
      itemView.SetState(backpackItemState);
      MoveItemViewToDictionary(backpackItemState, itemView);
    }

    private void SetStateForDictionary(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
    {
      foreach (IList<TakeBackpackItemView> viewList in _weaponsViewsDictionary[fromState].Values)
      {
        SetStateForList(viewList, toState);
      }
    }

    public void SetStateForList(IList<TakeBackpackItemView> viewList, EInventoryGroupBackpackItemState state)
    {
      // Iterates over a copy because SetViewState removes each view from its old bucket list,
      // which may be the list being walked; changing it mid-loop would throw.
      foreach (TakeBackpackItemView itemView in new List<TakeBackpackItemView>(viewList))
      {
        SetViewState(itemView, state);
      }
    }

    public void SetStateForList(EInventoryGroupBackpackItemState fromState, EInventoryGroupBackpackItemState toState)
    {
    }

    private void SetDisabledToNormalDependingOnSelectedViews()
    {
      foreach (KeyValuePair<string, IList<TakeBackpackItemView>> disabled in _weaponsViewsDictionary[EInventoryGroupBackpackItemState.Disabled])
      {
        // A disabled name goes back to Normal only when no view of that name is still Selected.
        bool flag = _weaponsViewsDictionary[EInventoryGroupBackpackItemState.Selected][disabled.Key].Count == 0;
        if (flag)
        {
          SetStateForList(disabled.Value, EInventoryGroupBackpackItemState.Normal);
        }
      }
    }

    private void SetNormalToDisabledDependingOnEquipedWeapons()
    {
      // Collects the item data of the weapons the inventory already contains, matched to views by
      // name.
      IEnumerable<IInventoryItemData> data = from i in _inventory.Weapons.GetContainsItems()
        select i.Data;
      foreach (IInventoryItemData item in data)
      {
        // An inventory weapon may have no view in this window, so the name is checked before
        // indexing.
        bool flag = _weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal].ContainsKey(item.Name);
        if (flag)
        {
          SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][item.Name], EInventoryGroupBackpackItemState.Disabled);
        }
      }
    }

    private void SetNormalToDisableDependingOnDisabledSelectedWeapons()
    {
      foreach (KeyValuePair<string, IList<TakeBackpackItemView>> itemView in _weaponsViewsDictionary[EInventoryGroupBackpackItemState.DisabledSelected])
      {
        // Any DisabledSelected view of a name disables the Normal views of that same name.
        bool flag = itemView.Value.Count > 0;
        if (flag)
        {
          SetStateForList(_weaponsViewsDictionary[EInventoryGroupBackpackItemState.Normal][itemView.Key], EInventoryGroupBackpackItemState.Disabled);
        }
      }
    }

    private void MoveItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryViewType, TakeBackpackItemView itemView)
    {
      // The target bucket gains the view and every other bucket loses it, so the view ends up in
      // one bucket only.
      foreach (KeyValuePair<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>> kvp in _weaponsViewsDictionary)
      {
        bool flag = kvp.Key == dictionaryViewType;
        if (flag)
        {
          AddItemViewToDictionary(kvp.Key, itemView);
        }
        else
        {
          RemoveContainedElementFromDictionary(kvp.Key, itemView);
        }
      }
    }

    public void AddItemViewToDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
    {
      string iname = itemView.Name;
      // A new name gets an empty list in all four buckets at once, which is what lets other
      // methods index any bucket by a known name.
      foreach (IDictionary<string, IList<TakeBackpackItemView>> inventoryDictionary in _weaponsViewsDictionary.Values)
      {
        bool flag = !inventoryDictionary.ContainsKey(iname);
        if (flag)
        {
          inventoryDictionary.Add(iname, new List<TakeBackpackItemView>());
        }
      }
      // Skips a view already in the list, so repeated calls add no duplicates.
      bool flag2 = !_weaponsViewsDictionary[dictionaryName][iname].Contains(itemView);
      if (flag2)
      {
        _weaponsViewsDictionary[dictionaryName][iname].Add(itemView);
      }
    }

    public void RemoveContainedElementFromAllDictionaries(TakeBackpackItemView itemView)
    {
      foreach (KeyValuePair<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>> kvp in _weaponsViewsDictionary)
      {
        RemoveContainedElementFromDictionary(kvp.Key, itemView);
      }
    }

    private void RemoveContainedElementFromDictionary(EInventoryGroupBackpackItemState dictionaryName, TakeBackpackItemView itemView)
    {
      // Only removes the view if it is present; an absent view leaves the list unchanged.
      bool flag = _weaponsViewsDictionary[dictionaryName][itemView.Name].Contains(itemView);
      if (flag)
      {
        _weaponsViewsDictionary[dictionaryName][itemView.Name].Remove(itemView);
      }
    }

    private int GetViewsCount(EInventoryGroupBackpackItemState state)
    {
      // Sums across names: two views of one name and one view of another give 3.
      int count = 0;
      foreach (IList<TakeBackpackItemView> weaponsView in _weaponsViewsDictionary[state].Values)
      {
        count += weaponsView.Count;
      }
      return count;
    }

    /// <summary>
    /// Resets Disabled and Selected views to Normal, then disables by equipped weapons and by
    /// DisabledSelected views. Views already in DisabledSelected keep their state.
    /// </summary>
    public void UpdateViewStates()
    {
      SetStateForDictionary(EInventoryGroupBackpackItemState.Disabled, EInventoryGroupBackpackItemState.Normal);
      SetStateForDictionary(EInventoryGroupBackpackItemState.Selected, EInventoryGroupBackpackItemState.Normal);
      SetNormalToDisabledDependingOnEquipedWeapons();
      SetNormalToDisableDependingOnDisabledSelectedWeapons();
    }

    public int GetCountOfState(EInventoryGroupBackpackItemState state)
    {
      return GetViewsCount(state);
    }

    public void Clear()
    {
      // Empties each bucket but keeps all four state keys, so later indexing by state still works.
      foreach (KeyValuePair<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>> kvp in _weaponsViewsDictionary)
      {
        kvp.Value.Clear();
      }
    }

    /// <summary>
    /// Outer key is the view state, inner key is the item name, value is the views of that name in
    /// that state.
    /// </summary>
    private readonly IDictionary<EInventoryGroupBackpackItemState, IDictionary<string, IList<TakeBackpackItemView>>> _weaponsViewsDictionary;

    /// <summary>
    /// Supplies the weapon group's free and maximum counts and its contained items.
    /// </summary>
    private readonly IInventory _inventory;
  }
}
