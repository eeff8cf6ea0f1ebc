/*
 * Opens and closes the inventory menu from button input, creating an Inventory prefab bound to the
 * player unit. The StatusGlobals inventory flag marks the menu as open. Closing destroys the
 * prefab at once, but the flag is cleared only after a countdown of Update frames. Refresh lets
 * UnitItemsManager redraw the open menu after holdings change.
 */
using System.Collections.Generic;

using UnityEngine;

public class InventoryManager : Manager
{
    private static InventoryManager _me;

    private Inventory inventory;

    private int removeInventoryCount;
    /// <summary>
    /// Number of Update ticks between destroying the menu and clearing the inventory flag.
    /// </summary>
    private int removeInventoryMax = 3;

    /// <summary>
    /// Update does nothing until this is set, so neither opening nor closing works before then.
    /// </summary>
    public bool hasInventory;

    public static InventoryManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<InventoryManager>();
            }
            return _me;
        }
    }

    public override void Load()
    {
        base.Load();
        LoadComplete();
    }

    protected override void Update()
    {
        base.Update();

        // Ignore update if the menu is not loaded.
        if (!hasInventory)
        {
            return;
        }

        // HACK: The inventory responsible for resetting the menu state.
        if (removeInventoryCount > 0)
        {
            // Counts down to zero; with the maximum of 3, the flag clears on the third Update
            // after DestroyInventory.
            removeInventoryCount--;

            if (removeInventoryCount == 0)
            {
                StatusGlobals.Instance.inventory = false;
            }
        }

        if (Input.GetButtonUp("Cancel") && StatusGlobals.Instance.inventory)
        {
            if (inventory == null)
            {
                return;
            }

            Audio.Instance.PlaySFX("UI/button_cancel");

            // Cancel with no item selected in the options closes the whole menu; with an item
            // selected, it only backs out of the options.
            if (inventory.GetInventoryOptions().GetItemData() == null)
            {
                // Passes false because the cancel sound was already played above.
                DestroyInventory(false);
            }
            else
            {
                inventory.GetInventoryOptions().Cancel();
            }
        }

        if (Input.GetButtonUp("Inventory"))
        {
            // While the game is paused and the inventory is not open, the button is ignored.
            if (!StatusGlobals.Instance.inventory && StatusGlobals.Instance.GetPaused())
            {
                return;
            }

            if (!StatusGlobals.Instance.inventory)
            {
                CreateInventory();
            }
            else
            {
                DestroyInventory();
            }
        }
    }

    public void Refresh()
    {
        if (inventory != null)
        {
            inventory.Refresh();
        }
    }

    /// <summary>
    /// Does nothing when no menu exists; otherwise it destroys the menu and starts the countdown
    /// that later clears the inventory flag.
    /// </summary>
    public void DestroyInventory(bool playSfx = true)
    {
        if (inventory == null)
        {
            return;
        }

        if (playSfx)
        {
            Audio.Instance.PlaySFX("UI/button_cancel");
        }

        Destroy(inventory.gameObject);
        inventory = null;

        // Start the removal of the inventory.
        removeInventoryCount = removeInventoryMax;
    }

    private void CreateInventory()
    {
        // Made the first sibling, so it is drawn behind the canvas's other children.
        inventory = UIUtilities.CreatePrefab("DalveRexSystem/Inventory/Prefabs/Inventory", IMSceneManager.Instance.GetCanvas()).GetComponent<Inventory>();
        inventory.transform.SetAsFirstSibling();

        // Get the player unit and set it in the inventory.
        foreach (KeyValuePair<string,UnitData> pair in UnitManager.Instance.dictUnitData)
        {
            UnitData unitData = pair.Value;
            // The first unit flagged as player, in dictionary order, is used; if no unit is
            // flagged, none is set.
            if (unitData.GetBool("player"))
            {
                inventory.SetUnitData(unitData);
                break;
            }
        }

        // Refresh UI.
        inventory.Refresh();

        inventory.ShowInventory();

        // Restrict status.
        StatusGlobals.Instance.inventory = true;
    }
}
