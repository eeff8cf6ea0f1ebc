/*
 * One inventory slot button that shows an item's sprite and, when clicked, raises OnEventClickItem
 * with the slot's item. The sprite is looked up by the item's name among the sprites given through
 * SetSprites, so SetSprites should come before SetItemData. A click on an empty slot raises
 * nothing.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemSlot : SpriteComponent
{
    public delegate void EventClickItem(ItemData itemData);
    public event EventClickItem OnEventClickItem;

    private ItemData itemData;
    private GameObject item;
    private Image itemImage;
    private Button button;
    private HighlightButton highlightButton;

    private void Awake()
    {
        item = transform.Find("Item").gameObject;
        itemImage = item.GetComponent<Image>();
        highlightButton = GetComponent<HighlightButton>();
        button = GetComponent<Button>();
    }

    private void OnEnable()
    {
        button.onClick.AddListener(Click);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(Click);
    }

    private void Click()
    {
        if (itemData != null && OnEventClickItem != null)
        {
            OnEventClickItem(itemData);
        }
    }

    public void SetSprites(List<Sprite> value)
    {
        sprites = value;
    }

    public void SetItemData(ItemData value)
    {
        itemData = value;
        // For an item named sword, the sprite asked for is items_sword; the item must not be null.
        itemImage.sprite = GetSprite("items_" + itemData.GetString("name"));
        item.SetActive(true);
    }

    public ItemData GetItemData()
    {
        return itemData;
    }

    public void SetHighlighted(bool value)
    {
        highlightButton.SetHighlighted(value);
    }

    public bool GetHighlighted()
    {
        return highlightButton.GetHighlighted();
    }

    public Button GetButton()
    {
        return button;
    }
}
