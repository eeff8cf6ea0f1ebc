/*
 * Runs the pick-up dialog for an item in the world. It shows the item and, when the unit has a
 * free slot, asks whether to pick it up; otherwise it shows an OK-only notice. SetUnit must come
 * before SetItem, because SetItem picks the panel from the unit's free space, and Start repeats
 * that check to choose the focused button and the message. Closing starts a three-frame countdown
 * in Update, after which the menu flag is cleared and the prompt destroys itself. Once the message
 * label is set, the [!] marker in it is replaced with the item's localized label.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ItemPrompt : FirstObject
{
    private Unit unit;
    private PanAnimator panels;
    private ItemDisplay itemDisplay;
    private Item item;
    private FadeTextMesh text;
    private GameObject pickUpPanel;
    private GameObject okPanel;
    private Button yesButton;
    private Button noButton;
    private Button okButton;
    private CanvasGroup canvasGroup;
    private int removeItemPromptCount;     // HACK: The count to remove the item prompt.
    private int removeItemPromptMax = 3;   // The maximum number of ticks for removing the item prompt.

    protected override void Awake()
    {
        base.Awake();

        canvasGroup = GetComponent<CanvasGroup>();

        // ItemDisplay is added to the child at runtime, not found on it.
        itemDisplay = transform.Find("ItemDisplay").gameObject.AddComponent<ItemDisplay>();

        text = transform.Find("TextPanel/TextHolder/Text").GetComponent<FadeTextMesh>();
        UIUtilities.AddTextFontSizeHandler(text.gameObject);

        pickUpPanel = transform.Find("Panels/PickUpPanel").gameObject;
        okPanel = transform.Find("Panels/OkPanel").gameObject;

        yesButton = CreateButton("Panels/PickUpPanel/YesButton", "inventory_pick_up_yes");
        noButton = CreateButton("Panels/PickUpPanel/NoButton", "inventory_pick_up_no");
        // The no button plays the cancel sound instead of the default click.
        noButton.GetComponent<SfxButton>().clickSfx = "button_cancel";
        okButton = CreateButton("Panels/OkPanel/OkButton", "inventory_no_space_ok");
    }

    /// <summary>
    /// Finds the button at the given child path and sets its label id through its TextButton.
    /// </summary>
    private Button CreateButton(string directory, string label)
    {
        Button button = transform.Find(directory).GetComponent<Button>();
        button.GetComponent<TextButton>().SetText(label);
        return button;
    }

    private void Start()
    {
        // Fade in the black background.
        transform.Find("Bg").GetComponent<UIAnimator>().FadeIn();

        // Create pan animators and show the gui.
        transform.Find("ItemDisplay").gameObject.AddComponent<PanAnimator>().SetUp(Directions.DOWN, Screen.height);
        transform.Find("TextPanel").gameObject.AddComponent<PanAnimator>().SetUp(Directions.RIGHT, Screen.width);
        transform.Find("Divider").gameObject.AddComponent<PanAnimator>().SetUp(Directions.LEFT, Screen.width);
        transform.Find("Panels").gameObject.AddComponent<PanAnimator>().SetUp(Directions.UP, Screen.height);

        // Start runs before the first Update, after SetUnit and SetItem when those are called
        // right after creation, as ItemManager does, so the unit is known here.
        if (DetermineHasSpace())
        {
            SetFirstObject(yesButton.gameObject);
            text.SetLabel("inventory_pick_up");
        }
        else
        {
            SetFirstObject(okButton.gameObject);
            text.SetLabel("inventory_no_space");
        }
    }

    private void OnEnable()
    {
        // Each listener added here is removed in OnDisable, so a disabled prompt does not react.
        text.OnEventLabelSet += HandleEventLabelSet;
        yesButton.onClick.AddListener(HandleYes);
        noButton.onClick.AddListener(Close);
        okButton.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        text.OnEventLabelSet -= HandleEventLabelSet;
        yesButton.onClick.RemoveListener(HandleYes);
        noButton.onClick.RemoveListener(Close);
        okButton.onClick.RemoveListener(Close);
    }

    private void HandleYes()
    {
        // The item is given to the unit before its world object is destroyed; GiveItem itself
        // refuses the item when the unit's slots are full.
        UnitItemsManager.Instance.GiveItem(unit.GetUnitData(), item.GetItemData());
        if (item != null)
        {
            Destroy(item.gameObject);
        }
        Close();
    }

    /// <summary>
    /// Only starts the countdown; calling it again resets the countdown to the maximum.
    /// </summary>
    private void Close()
    {
        // Start the removal of the inventory.
        removeItemPromptCount = removeItemPromptMax;
    }

    protected override void Update()
    {
        base.Update();

        // Close.
        if (Input.GetButtonUp("Cancel"))
        {
            Audio.Instance.PlaySFX("button_cancel", "UI");
            Close();
        }

        // HACK: The item prompt responsible for resetting the menu state.
        if (removeItemPromptCount > 0)
        {
            // With the maximum of 3, the prompt is destroyed on the third Update after Close.
            removeItemPromptCount--;

            if (removeItemPromptCount == 0)
            {
                // Unrestrict status.
                StatusGlobals.Instance.menu = false;

                Destroy(gameObject);
            }
        }
    }

    private void HandleEventLabelSet()
    {
        // Runs after the label text is set and swaps the [!] marker for the item's label text in
        // the current language.
        if (text.GetText().Contains("[!]"))
        {
            text.SetText(text.GetText().Replace("[!]", LabelGlobals.dictLabelData[item.GetItemData().GetString("label")].GetText()));
        }
    }

    public void SetUnit(Unit value)
    {
        unit = value;
    }

    /// <summary>
    /// When ItemManager has no sprite list, only the item is stored: alpha, display and panels are
    /// left unchanged.
    /// </summary>
    public void SetItem(Item value)
    {
        item = value;

        // HACK: Used for dialog closing.
        if (ItemManager.Instance.sprites == null)
        {
            return;
        }

        // Make the prompt visible.
        canvasGroup.alpha = 1f;

        itemDisplay.SetItemData(item.GetItemData());

        bool hasSpace = DetermineHasSpace();
        // Exactly one of the two panels is shown.
        pickUpPanel.SetActive(hasSpace);
        okPanel.SetActive(!hasSpace);
    }

    /// <summary>
    /// False when there is no unit or no unit data; otherwise true while held items are fewer than
    /// slots, so 3 held of 4 slots gives true and 4 of 4 gives false.
    /// </summary>
    private bool DetermineHasSpace()
    {
        if (unit == null)
        {
            return false;
        }

        UnitData unitData = unit.GetUnitData();

        if (unitData == null)
        {
            return false;
        }

        return UnitItemsManager.Instance.GetUnitItems(unitData).Count < unitData.GetInt(InventoryEnums.ITEM_SLOTS);
    }
}
