/*
 * Runs the inventory screen for one unit. It builds item slots from the unit's slot count and
 * items, and it handles slot clicks and the use, combine, split, drop and cancel events from the
 * options panel. A slot click normally selects that item, but after Combine it instead tries to
 * combine the held item with the clicked one. SetUnitData must run before ShowInventory or any
 * click, because both rely on the slots and unit it sets up.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Inventory : SpriteComponent
{
    private UnitData unitData;
    private List<ItemSlot> itemSlots;
    private InventoryOptions inventoryOptions;
    private ItemDisplay itemDisplay;

    private Transform itemSlotsHolder;
    private Transform textHolder;

    private FadeTextMesh fadeTextMesh;

    private ItemData combineItemData;

    private UIAnimator overlayUIAnimator;
    private PanAnimator leftPanelPanAnimator;
    private PanAnimator rightPanelPanAnimator;

    private void Awake()
    {
        LoadSprites("Images/Items");

        itemSlotsHolder = transform.Find("Panel/LeftPanel/ItemSlotsHolder");
        textHolder = transform.Find("Panel/RightPanel/TextPanel/TextHolder");

        itemDisplay = transform.Find("Panel/RightPanel/ItemDisplay").gameObject.AddComponent<ItemDisplay>();
        inventoryOptions = transform.Find("Panel/RightPanel/InventoryOptions").GetComponent<InventoryOptions>();

        overlayUIAnimator = transform.Find("Overlay").gameObject.AddComponent<UIAnimator>();
		leftPanelPanAnimator = transform.Find("Panel/LeftPanel").gameObject.AddComponent<PanAnimator>();
        rightPanelPanAnimator = transform.Find("Panel/RightPanel").gameObject.AddComponent<PanAnimator>();

        float padding;

        padding = 25;

        float value;

        // Each cell is half the left panel's width minus padding: on a 1920 pixel screen with
        // anchorMax.x of 0.5 the panel spans 960 pixels, and cells are 960 / 2 - 25 = 455 square.
        value = Screen.width * transform.Find("Panel/LeftPanel").GetComponent<RectTransform>().anchorMax.x / 2 - padding;

        transform.Find("Panel/LeftPanel/ItemSlotsHolder").GetComponent<GridLayoutGroup>().cellSize = new Vector2(value, value);
    }

    private void OnEnable()
    {
        inventoryOptions.OnEventCancel += Cancel;
        inventoryOptions.OnEventUse += Use;
        inventoryOptions.OnEventCombine += Combine;
        inventoryOptions.OnEventDrop += Drop;
        inventoryOptions.OnEventSplit += Split;
    }

    private void OnDisable()
    {
        inventoryOptions.OnEventCancel -= Cancel;
        inventoryOptions.OnEventUse -= Use;
        inventoryOptions.OnEventCombine -= Combine;
        inventoryOptions.OnEventDrop -= Drop;
        inventoryOptions.OnEventSplit -= Split;
    }

    /// <summary>
    /// Split returns one of three status strings, and the cancel sound plays for both failures
    /// before the switch picks the message; an unknown result plays the sound with no text.
    /// </summary>
    private void Split(ItemData itemData)
    {
        string result;

        result = CombineManager.Instance.Split(unitData, itemData, false);

        if (result != CombineManager.SPLIT_SUCCESS)
        {
            Audio.Instance.PlaySFX("UI/button_cancel");
        }

        switch (result)
        {
            case CombineManager.SPLIT_SUCCESS:
                Audio.Instance.PlaySFX("UI/button_click");
                inventoryOptions.Cancel();
                break;
            case CombineManager.SPLIT_FAIL:
                SetText("inventory_split_fail");
                break;
            case CombineManager.SPLIT_FAIL_NO_SPACE:
                SetText("inventory_split_no_space_fail");
                break;
        }
    }

    /// <summary>
    /// Use succeeds when the interactable the unit is touching expects this item's id, and always
    /// succeeds for a candle. A candle also lights the player's mana light. The item is removed
    /// unless its repeat stat is set, and the inventory closes only on success.
    /// </summary>
    private void Use(ItemData itemData)
    {
        bool canUse;

        canUse = false;

        Interactable interactable;

        interactable = null;

        if (InteractableManager.Instance.dictUnitInteractable.ContainsKey(unitData))
        {
            interactable = InteractableManager.Instance.dictUnitInteractable[unitData];

            if (interactable != null)
            {
                canUse = interactable.GetItem() == itemData.GetStat("id").s;
            }
        }

        // The candle check overrides the match, so a candle works even with nothing nearby and
        // interactable may still be null here.
        if (itemData.GetStat("name").s == "candle")
        {
            canUse = true;
        }

        if (canUse)
        {
            if (interactable != null)
            {
                interactable.ApplyItem();
            }

            if (itemData.GetStat("name").s == "candle")
            {
                Player player;

                player = UnitManager.Instance.player;

                if (player != null)
                {
                    Clea clea;

                    clea = player.gameObject.GetComponent<Clea>();

                    if (clea != null)
                    {
                        clea.ActivateManaLight();
                    }
                }
            }

            if (!itemData.GetStat("repeat").b)
            {
                UnitItemsManager.Instance.RemoveItem(unitData, itemData);
            }

            InventoryManager.Instance.DestroyInventory(false);
        }
        else
        {
            Audio.Instance.PlaySFX("UI/button_cancel");

            SetText("inventory_use_fail");
        }
    }

    /// <summary>
    /// Combine only stores the first item; the pairing happens in HandleEventClickItem when the
    /// next slot is clicked, and passing true keeps the combine instruction on screen.
    /// </summary>
    private void Combine(ItemData itemData)
    {
        Audio.Instance.PlaySFX("UI/button_click");

        SetText("inventory_combine_instruction");

        combineItemData = itemData;

        HoverFirstItemSlot(true);
    }

    private void Drop(ItemData itemData)
    {
        Audio.Instance.PlaySFX("Inventory/item_drop");

        // The dropped item takes the player's x through its pos stat before it is spawned in the
        // area AreaManager maps to this unit, then it is removed from the unit's items.
        itemData.GetStat("pos").x = UnitManager.Instance.player.gameObject.transform.localPosition.x;

        ItemManager.Instance.SpawnItem(itemData, AreaManager.Instance.GetDictUnitDataAreaData(unitData));

        UnitItemsManager.Instance.RemoveItem(unitData, itemData);

        inventoryOptions.Cancel();
    }

    /// <summary>
    /// Resets every selection state: it removes the text, leaves combine mode, clears highlights
    /// and the display, then refocuses the first filled slot, which sets the instruction text
    /// again.
    /// </summary>
    private void Cancel()
    {
        if (fadeTextMesh != null)
        {
            Destroy(fadeTextMesh.gameObject);
        }

        combineItemData = null;

        foreach (ItemSlot item in itemSlots)
        {
            item.SetHighlighted(false);
        }

        itemDisplay.SetItemData(null);

        HoverFirstItemSlot();
    }

    //================
    //  Inventory
    //================

    public void ShowInventory()
    {
        if (StatusGlobals.Instance.GetPaused())
        {
            return;
        }

        Audio.Instance.PlaySFX("UI/ui_open");

        combineItemData = null;

        itemDisplay.SetItemData(null);

        SetText(string.Empty);

        foreach (ItemSlot item in itemSlots)
        {
            item.SetHighlighted(false);
        }

        overlayUIAnimator.FadeIn(0.5f, true);
        leftPanelPanAnimator.SetUp(Directions.RIGHT, Screen.width, true);
        rightPanelPanAnimator.SetUp(Directions.LEFT, Screen.width, true);

        HoverFirstItemSlot();
    }

    /// <summary>
    /// Selects the first slot that holds an item and isn't highlighted, so in combine mode the slot
    /// highlighted by the earlier click is skipped. With no such slot nothing is selected and,
    /// outside combine mode, the empty message is shown.
    /// </summary>
    private void HoverFirstItemSlot(bool combining = false)
	{
		foreach (ItemSlot itemSlot in itemSlots)
        {
            if (!itemSlot.GetHighlighted() && itemSlot.GetItemData() != null)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(itemSlot.gameObject, new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));

                if (!combining)
                {
                    SetText("inventory_instruction");
                }

                return;
            }
        }

        if (!combining)
        {
            SetText("inventory_empty");
        }
    }

    public void SetUnitData(UnitData value)
    {
        unitData = value;

        inventoryOptions.SetUnitData(value);

        Refresh();
    }

    /// <summary>
    /// Tears down the old slots and unhooks their click handlers first. It then creates one slot
    /// for each unit slot and fills them in order with the unit's items, so items beyond the slot
    /// count are not shown.
    /// </summary>
    public void Refresh()
    {
        if (itemSlots != null)
        {
            foreach (ItemSlot item in itemSlots)
            {
                item.OnEventClickItem -= HandleEventClickItem;
                Destroy(item.gameObject);
            }
        }

        itemSlots = new List<ItemSlot>();

        for (int i = 0; i < unitData.GetInt(InventoryEnums.ITEM_SLOTS); i++)
        {
            GameObject itemSlotGo;

            itemSlotGo = UIUtilities.CreatePrefab("DalveRexSystem/Inventory/Prefabs/ItemSlot", itemSlotsHolder);

            ItemSlot itemSlot;

            itemSlot = itemSlotGo.GetComponent<ItemSlot>();
            itemSlot.OnEventClickItem += HandleEventClickItem;
            itemSlot.SetSprites(sprites);

            itemSlots.Add(itemSlot);
        }

        for (int i = 0; i < UnitItemsManager.Instance.GetUnitItems(unitData).Count; i++)
        {
            if (i >= itemSlots.Count)
            {
                break;
            }

            itemSlots[i].SetItemData(UnitItemsManager.Instance.GetUnitItems(unitData)[i]);
        }
    }

    /// <summary>
    /// Clicks are ignored unless the inventory status flag is set. In combine mode the click
    /// supplies the second item: success cancels back to browsing, while failure keeps combine mode
    /// for another try.
    /// </summary>
    private void HandleEventClickItem(ItemData itemData)
    {
        if (!StatusGlobals.Instance.inventory)
        {
            return;
        }

        if (combineItemData != null)
        {
            if (CombineManager.Instance.CombineItems(unitData, combineItemData, itemData))
            {
                Audio.Instance.PlaySFX("Inventory/item_combine");

                inventoryOptions.Cancel();
            }
            else
            {
                Audio.Instance.PlaySFX("UI/button_cancel");

                SetText("inventory_combine_fail");
            }

            return;
        }

        foreach (ItemSlot item in itemSlots)
        {
            // Only the slot holding the clicked item stays highlighted; every other slot is
            // cleared.
            item.SetHighlighted(item.GetItemData() == itemData);
        }

        inventoryOptions.HoverFirstButton();
        inventoryOptions.SetItemData(itemData);
        itemDisplay.SetItemData(itemData);

        SetText(itemData.GetString("description"));
    }

    public InventoryOptions GetInventoryOptions()
    {
        return inventoryOptions;
    }

    /// <summary>
    /// Each call destroys the previous text object and creates a new one, so only one message
    /// exists at a time, with its comma and period multipliers set to zero.
    /// </summary>
    private void SetText(string value)
    {
        if (fadeTextMesh != null)
        {
            Destroy(fadeTextMesh.gameObject);
        }        

        fadeTextMesh = UIUtilities.CreatePrefab("DalveRexSystem/Inventory/Prefabs/InventoryFadeTextMesh", textHolder).GetComponent<FadeTextMesh>();
        fadeTextMesh.commaMultiplier = 0;
        fadeTextMesh.periodMultiplier = 0;

        UIUtilities.AddTextFontSizeHandler(fadeTextMesh.gameObject);

        fadeTextMesh.SetLabel(value);
    }
}
