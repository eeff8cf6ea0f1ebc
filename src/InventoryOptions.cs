/*
 * Option panel for the selected inventory item. It builds four buttons and turns their clicks into
 * events carrying the current item, which Inventory handles. SetItemData decides which buttons can
 * be used and reads the unit set by SetUnitData for the split and combine checks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InventoryOptions : MonoBehaviour
{
	private Button useButton;
	private Button combineButton;
	private Button splitButton;
	private Button dropButton;

	private List<Button> buttons;

	private UnitData unitData;
	private ItemData itemData;

	public delegate void EventCancel();
	public event EventCancel OnEventCancel;

	public delegate void EventSplit(ItemData itemData);
	public event EventSplit OnEventSplit;

	public delegate void EventCombine(ItemData itemData);
	public event EventCombine OnEventCombine;

	public delegate void EventUse(ItemData itemData);
	public event EventUse OnEventUse;

	public delegate void EventDrop(ItemData itemData);
	public event EventDrop OnEventDrop;


	//===============
	//  Unity
	//===============

	private void Awake()
	{
		buttons = new List<Button>();

		// Buttons are added to the list in this order, so use is first and gets focus from
		// HoverFirstButton.
		useButton = CreateButton("UseButton", "inventory_option_button_use");
		combineButton = CreateButton("CombineButton", "inventory_option_button_combine");
		splitButton = CreateButton("SplitButton", "inventory_option_button_split");
		dropButton = CreateButton("DropButton", "inventory_option_button_drop");
	}

	private Button CreateButton(string buttonName, string label)
    {
		GameObject goButton;

		goButton = UIUtilities.CreatePrefab("DalveRexSystem/Inventory/Prefabs/InventoryOptionButton", transform);
		goButton.name = buttonName;
		goButton.GetComponent<TextButton>().SetText(label);
		UIUtilities.AddFontSizeHandler(goButton, 0, 0.7f);

        Button button;

        button = goButton.GetComponent<Button>();
        // Each button starts disabled until an item is set.
        button.interactable = false;

        buttons.Add(button);

        return button;
    }

    public void SetUnitData(UnitData value)
    {
        unitData = value;
    }

    /// <summary>
    /// Every button is first enabled for a non-null item, then split and combine are narrowed.
    /// Split needs a dry-run split (the true argument) to succeed, and combine needs the unit to
    /// hold more than one item. For example, a unit with one item can use and drop it but not
    /// combine it.
    /// </summary>
    public void SetItemData(ItemData value)
    {
        itemData = value;

        foreach (Button button in buttons)
        {
            button.interactable = !(itemData == null);
        }

        string splitResult;

        splitResult = CombineManager.Instance.Split(unitData, itemData, true);

        splitButton.interactable = (splitResult == CombineManager.SPLIT_SUCCESS);

        combineButton.interactable = (itemData != null && UnitItemsManager.Instance.GetUnitItems(unitData).Count > 1);
    }

    public ItemData GetItemData()
    {
        return itemData;
    }
    private void OnEnable()
    {
        useButton.onClick.AddListener(Use);
        combineButton.onClick.AddListener(Combine);
        splitButton.onClick.AddListener(Split);
        dropButton.onClick.AddListener(Drop);
    }

    private void OnDisable()
    {
        useButton.onClick.RemoveListener(Use);
        combineButton.onClick.RemoveListener(Combine);
        splitButton.onClick.RemoveListener(Split);
        dropButton.onClick.RemoveListener(Drop);
    }

    private void Use()
    {
        if (OnEventUse != null)
        {
            OnEventUse(itemData);
        }
    }

    private void Drop()
    {
        if (OnEventDrop != null)
        {
            OnEventDrop(itemData);
        }
    }

    /// <summary>
    /// The button stays disabled after the press until SetItemData runs again, for example through
    /// Cancel.
    /// </summary>
    private void Combine()
	{
        if (OnEventCombine != null)
        {
            OnEventCombine(itemData);
        }

        combineButton.interactable = false;
    }

    private void Split()
    {
        if (OnEventSplit != null)
        {
            OnEventSplit(itemData);
        }
    }

    /// <summary>
    /// The cancel event fires before the item is cleared, so its handlers still see the old item
    /// through GetItemData.
    /// </summary>
    public void Cancel()
    {
        if (OnEventCancel != null)
        {
            OnEventCancel();
        }

        SetItemData(null);
    }

    public void HoverFirstButton()
    {
        if (buttons.Count == 0)
        {
            return;
        }

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(buttons[0].gameObject, new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));
    }
}
