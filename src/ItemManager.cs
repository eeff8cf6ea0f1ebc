/*
 * Loads item definitions from a JSON resource into a dictionary keyed by id, spawns item objects
 * into an area, opens the pick-up prompt and checks whether an item belongs to an area. The
 * dictionary is the lookup that CombineManager uses to turn ids into items. SpawnItem records the
 * area on the item and the item's id on the area, and UnitItemsManager.GiveItem clears both.
 */
using System.Collections.Generic;

using UnityEngine;

public class ItemManager : Manager
{
    private static ItemManager _me;

    public string uri = "Data/items";
    /// <summary>
    /// Keyed by each item's id; a later entry with a repeated id replaces the earlier one.
    /// </summary>
    public Dictionary<string, ItemData> dictItemData;

    public List<Sprite> sprites;

    // Item spawn location.
    private float itemY = 1f;

    public Transform canvas;

    public static ItemManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<ItemManager>();
            }
            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        // HACK: Create the item data here as it is stored as a static-class variable.
        if (dictItemData != null)
        {
            // The dictionary is already filled, so the resource is not read again.
            LoadComplete();
            return;
        }

        // Items.
        dictItemData = new Dictionary<string, ItemData>();
        JSONObject json = JSONUtilities.LoadJSON(uri);
        foreach(JSONObject itemJson in json["items"])
        {
            ItemData itemData = new ItemData();

            itemData.Deserialize(itemJson);

            dictItemData[itemData.GetString("id")] = itemData;
        }

        LoadComplete();
    }

    public GameObject SpawnItem(ItemData itemData, AreaData areaData)
    {
        // The new object is parented under the area's child named Items.
        GameObject itemObject = SpriteUtilities.CreatePrefab("DalveRexSystem/Inventory/Prefabs/Item", AreaManager.Instance.GetArea(areaData.id).transform.Find("Items"));

        float itemHeight = itemY;
        // An int.MinValue component in pos means unset, so y falls back to itemY and z to -3; x is
        // always taken as stored.
        if (itemData.GetStat("pos").y != int.MinValue)
        {
            itemHeight = itemData.GetStat("pos").y;
        }

        float depth = -3f;
        if (itemData.GetStat("pos").z != int.MinValue)
        {
            depth = itemData.GetStat("pos").z;
        }

        itemObject.transform.localPosition = new Vector3(itemData.GetStat("pos").x, itemHeight, depth);

        itemObject.GetComponent<Item>().SetItemData(itemData);

        // Ensure that the area has the item.
        bool containsData = false;
        // The area stat is set on every spawn, while the area lists the item's id at most once.
        itemData.GetStat("area").s = areaData.id;

        foreach (string id in areaData.items)
        {
            if (id == itemData.GetString("id"))
            {
                containsData = true;
                break;
            }
        }

        if (!containsData)
        {
            areaData.items.Add(itemData.GetString("id"));
        }

        return itemObject;
    }

    /// <summary>
    /// Sets the menu flag, which ItemPrompt clears when it destroys itself.
    /// </summary>
    public void ShowItemPrompt(Unit unit, Item item)
    {
        // HACK: Used for safe app exit.
        if (canvas == null)
        {
            canvas = GameObject.Find("Canvas").transform;
        }

        // Restrict status.
        StatusGlobals.Instance.menu = true;

        // Create the item prompt and its properties.
        ItemPrompt itemPrompt = UIUtilities.CreatePrefab("DalveRexSystem/Inventory/Prefabs/ItemPrompt", canvas).GetComponent<ItemPrompt>();
        itemPrompt.SetUnit(unit);
        itemPrompt.SetItem(item);

        // Play sound.
        Audio.Instance.PlaySFX("UI/ui_open");
    }

    /// <summary>
    /// True when the item has no area, when no area is given, or when the ids match; only an item
    /// set to a different area gives false.
    /// </summary>
    public bool GetAreasMatch(ItemData itemData, AreaData areaData)
    {
        if (string.IsNullOrEmpty(itemData.GetString("area")))
        {
            return true;
        }

        if (areaData == null)
        {
            return true;
        }

        return itemData.GetString("area") == areaData.id;
    }
}
