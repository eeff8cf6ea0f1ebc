/*
 * A pickup in the world. It shows the item's sprite on its child object with a Bobber attached,
 * and when a unit interacts, unless the player is peeking, it asks ItemManager to show a prompt.
 * Awake must run before SetItemData, which uses the child and the bobber that Awake creates.
 */
using UnityEngine;

public class Item : Interactable
{
    private ItemData itemData;

    private GameObject childObj;

    private Bobber bobber;

    //===============
    //  Getter / Setter
    //================

    public void SetItemData(ItemData value)
    {
        itemData = value;

        SpriteComponent spriteComponent;

        spriteComponent = childObj.AddComponent<SpriteComponent>();

        // The item sprite sheet is loaded once and cached on ItemManager for later items, and the
        // temporary SpriteComponent is destroyed after the lookup.
        if (ItemManager.Instance.sprites == null)
        {
            ItemManager.Instance.sprites = spriteComponent.LoadSprites("Images/Items");
        }

        childObj.GetComponent<SpriteRenderer>().sprite = spriteComponent.GetSprite("items_" + itemData.GetString("name"), ItemManager.Instance.sprites);

        Destroy(spriteComponent);

        SpriteUtilities.AddRigidbody2D(childObj);

        // The bobber's base height is the item's local y at the time its data is set.
        bobber.defaultY = transform.localPosition.y;
    }

    public ItemData GetItemData()
    {
        return itemData;
    }

    //=============
    //  Unity
    //=============

    protected override void Awake()
    {
        base.Awake();

        childObj = transform.Find("ChildObj").gameObject;

        bobber = childObj.AddComponent<Bobber>();
    }

    //==========================
    //  Interactable
    //==========================

    public override bool PerformInteraction(Unit unit)
    {        
        if (!GetEnabled(unit))
        {
            return false;
        }

        ItemManager.Instance.ShowItemPrompt(unit, this);

        return true;
    }
}
