/*
 * Tracks which items each unit holds, keyed by unit data, and keeps the inventory menu in step.
 * GiveItem and RemoveItem change a unit's list and then refresh the open inventory through
 * InventoryManager; GiveItem also takes the item off its area. Load must run first, because the
 * other methods use the dictionary without a null check.
 */
using System.Collections.Generic;

using UnityEngine;

public class UnitItemsManager : Manager
{
    private static UnitItemsManager _me;

    /// <summary>
    /// A unit gets a list on first lookup, so callers cannot tell an unseen unit from one holding
    /// nothing.
    /// </summary>
    private Dictionary<UnitData, List<ItemData>> dictUnitItems;
    private Inventory inventory;

    public static UnitItemsManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<UnitItemsManager>();
            }
            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        // HACK: Check that the data has not been loaded already.
        if (dictUnitItems != null)
        {
            LoadComplete();
            return;
        }

        dictUnitItems = new Dictionary<UnitData, List<ItemData>>();

        LoadComplete();
    }

    /// <summary>
    /// Creates and stores an empty list for an unknown unit; the stored list itself is returned, so
    /// changing it changes the unit's holdings.
    /// </summary>
    public List<ItemData> GetUnitItems(UnitData unitData)
    {
        if (!dictUnitItems.ContainsKey(unitData))
        {
            dictUnitItems[unitData] = new List<ItemData>();
        }

        return dictUnitItems[unitData];
    }

    /// <summary>
    /// Compares by reference across every unit's list.
    /// </summary>
    public bool GetItemOwned(ItemData itemData)
    {        
        foreach (KeyValuePair<UnitData, List<ItemData>> pair in dictUnitItems)
        {
            List<ItemData> itemDataList = pair.Value;

            foreach (ItemData itemDataItem in itemDataList)
            {
                if (itemDataItem == itemData)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void GiveItem(UnitData unitData, ItemData itemData)
    {
        if (!dictUnitItems.ContainsKey(unitData))
        {
            dictUnitItems[unitData] = new List<ItemData>();
        }

        // A full unit gets nothing, with no signal to the caller; with 4 slots and 4 items held,
        // the call returns unchanged.
        if (dictUnitItems[unitData].Count >= unitData.GetInt(InventoryEnums.ITEM_SLOTS))
        {
            return;
        }

        dictUnitItems[unitData].Add(itemData);

        // Clearing the area stat makes ItemManager.GetAreasMatch treat the item as matching any
        // area.
        itemData.GetStat("area").s = string.Empty;

        AreaData areaData = AreaManager.Instance.GetDictUnitDataAreaData(unitData);

        // The areaData would be null if the unit is not of player type (i.e. NPC).
        if (areaData != null)
        {
            areaData.items.Remove(itemData.GetString("id"));
        }

        Refresh();
    }

    public void RemoveItem(UnitData unitData, ItemData itemData)
    {
        if (!dictUnitItems.ContainsKey(unitData))
        {
            return;
        }

        // Removes the first matching reference; an item that is not held leaves the list as it
        // was, and the menu is still refreshed.
        dictUnitItems[unitData].Remove(itemData);

        Refresh();
    }

    private void Refresh()
    {
        InventoryManager.Instance.Refresh();
    }
}
