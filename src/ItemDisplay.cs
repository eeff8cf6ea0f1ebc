/*
 * Shows a closed state while no item is selected and an open state with the item's sprite
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDisplay : MonoBehaviour
{
    private GameObject closed;
    private GameObject open;

    private Image item;

    private ItemData itemData;

    private void Awake()
    {
        closed = transform.Find("Closed").gameObject;
        open = transform.Find("Open").gameObject;
        open.SetActive(false);
        item = transform.Find("Open/Item").GetComponent<Image>();
    }

    public void SetItemData(ItemData value)
    {
        itemData = value;

        closed.SetActive(itemData == null);
        open.SetActive(!(itemData == null));

        if (itemData == null)
        {
            return;
        }


        SpriteComponent spriteComponent;

        spriteComponent = gameObject.AddComponent<SpriteComponent>();

        // Uses the sheet cached on ItemManager, which Item fills on first use; the temporary
        // component exists only for this lookup.
        item.sprite = spriteComponent.GetSprite("items_" + itemData.GetString("name"), ItemManager.Instance.sprites);

        Destroy(spriteComponent);
    }
}
