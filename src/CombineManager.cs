/*
 * Loads combine recipes from a JSON resource into a static list and uses them to split a combined
 * item back into its parts, or to merge two items into a result. Split and CombineItems both
 * search that list in order and resolve ids through ItemManager's item dictionary. They change a
 * unit's holdings only through UnitItemsManager's RemoveItem and GiveItem. Load must run before
 * Split, which walks the list without a null check; the combine path returns no result while the
 * list is null.
 */
using System.Collections.Generic;

using UnityEngine;

public class CombineManager : Manager
{
    private static CombineManager _me;

    public string uri = "Data/combines";
    /// <summary>
    /// Static, so once filled it is reused by later Load calls instead of re-reading the resource.
    /// </summary>
    public static List<CombineData> combineDataList;

    /// <summary>
    /// Status strings returned by Split.
    /// </summary>
    public const string SPLIT_SUCCESS = "splitSuccess";
    public const string SPLIT_FAIL = "splitFail";
    public const string SPLIT_FAIL_NO_SPACE = "splitFailNoSpace";

    public static CombineManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<CombineManager>();
            }
            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        // HACK: Created as a static class variable.
        if (combineDataList != null)
        {
            // The recipes are already loaded, so loading only reports completion.
            LoadComplete();
            return;
        }

        // Combines.
        combineDataList = new List<CombineData>();
        // Each entry under the combines key becomes one CombineData, kept in file order, and that
        // order decides which recipe wins when several match.
        JSONObject json = JSONUtilities.LoadJSON(uri);
        foreach (JSONObject combineJson in json["combines"])
        {
            CombineData combineData = new CombineData();

            combineData.Deserialize(combineJson);

            combineDataList.Add(combineData);
        }

        LoadComplete();
    }

    /// <summary>
    /// Finds the first recipe whose result equals the item's id and, unless tryOnly is set,
    /// replaces that item with the recipe's parts. With tryOnly set it only reports whether such a
    /// recipe exists and skips the space check. A null item or no matching recipe gives SPLIT_FAIL.
    /// </summary>
    public string Split(UnitData unitData, ItemData itemData, bool tryOnly = false)
    {
        if (itemData == null)
        {
            return SPLIT_FAIL;
        }

        foreach (CombineData combineData in combineDataList)
        {
            if (combineData == null)
            {
                continue;
            }

            if (combineData.result == itemData.GetString("id"))
            {
                // Free slots are slot capacity minus items held; for example, 6 slots with 4 items
                // held leaves 2.
                int spaceAvailable = unitData.GetInt(InventoryEnums.ITEM_SLOTS) - UnitItemsManager.Instance.GetUnitItems(unitData).Count;

                // Remove the combined item from the player, and the given items from the mix.
                if (!tryOnly)
                {
                    // The split item frees its own slot, so N parts need N - 1 free slots: with 3
                    // parts and 2 free slots, 3 - 1 = 2 is not greater than 2, and the split goes
                    // ahead.
                    if (combineData.items.Count - 1 > spaceAvailable)
                    {
                        return SPLIT_FAIL_NO_SPACE;
                    }

                    // Removed before the parts are given, so its freed slot counts when GiveItem
                    // checks capacity.
                    UnitItemsManager.Instance.RemoveItem(unitData, itemData);

                    // Parts are looked up by id in ItemManager and unknown ids are skipped, so the
                    // unit can receive fewer parts than the recipe lists.
                    foreach (string item in combineData.items)
                    {
                        // Do not add this item if it has invalid data.
                        if (!ItemManager.Instance.dictItemData.ContainsKey(item))
                        {
                            continue;
                        }

                        UnitItemsManager.Instance.GiveItem(unitData, ItemManager.Instance.dictItemData[item]);
                    }
                }

                return SPLIT_SUCCESS;
            }
        }

        return SPLIT_FAIL;
    }

    /// <summary>
    /// Replaces two held items with the result of a recipe that lists both; it returns false and
    /// changes nothing when either item is null or no recipe matches.
    /// </summary>
    public bool CombineItems(UnitData unitData, ItemData itemDataA, ItemData itemDataB)
    {
        if (itemDataA == null || itemDataB == null)
        {
            return false;
        }

        ItemData rawItemData = CheckCombineItemData(itemDataA, itemDataB);

        if (rawItemData != null)
        {
            // Both inputs are removed before the result is given, so a unit that was full still
            // has room for the result.
            UnitItemsManager.Instance.RemoveItem(unitData, itemDataA);
            UnitItemsManager.Instance.RemoveItem(unitData, itemDataB);
            UnitItemsManager.Instance.GiveItem(unitData, rawItemData);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Check whether two items combined create a raw item.
    /// </summary>
    private ItemData CheckCombineItemData(ItemData itemDataA, ItemData itemDataB)
    {
        // HACK: Used for app closing.
        if (combineDataList == null)
        {
            return null;
        }

        // The same object passed twice never combines with itself.
        if (itemDataA == itemDataB)
        {
            return null;
        }

        // A recipe matches when both items' ids appear in its items list; any other listed ids are
        // not required, and the first match with a known result wins.
        foreach (CombineData combineData in combineDataList)
        {
            if (!CheckItemExists(combineData, itemDataA))
            {
                continue;
            }

            if (!CheckItemExists(combineData, itemDataB))
            {
                continue;
            }

            // A recipe whose result id has no entry in ItemManager is passed over, and the search
            // goes on.
            if (ItemManager.Instance.dictItemData.ContainsKey(combineData.result))
            {
                return ItemManager.Instance.dictItemData[combineData.result];
            }
        }

        return null;
    }

    /// <summary>
    /// True when the item's id is one of the recipe's listed ids; false for a null item, a null
    /// recipe or a null list.
    /// </summary>
    private bool CheckItemExists(CombineData combineData, ItemData itemData)
    {
        if (itemData == null || combineData == null || combineData.items == null)
        {
            return false;
        }

        foreach (string id in combineData.items)
        {
            if (id == itemData.GetString("id"))
            {
                return true;
            }
        }

        return false;
    }
}
