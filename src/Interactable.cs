/*
 * Base for objects a unit uses by touching them. While a unit stays in contact, the object records
 * itself in the manager's shared per-unit tables, with items and other interactables kept apart.
 * On exit it clears its entry only if it is still the recorded one. For the player it also shows
 * or removes an indicator when an indicator sprite was set. Subclasses override
 * PerformInteraction, and an assigned item must be applied before GetReady reports true.
 */
using System.Collections.Generic;
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public string sfx;
    public float indicatorPos;

    protected string item;

    protected Indicator indicator;

    private string indicatorSprite;

    protected virtual void Awake()
    {
        SpriteUtilities.AddRigidbody2D(gameObject);
    }

    public virtual void Interact()
    {

    }

    /// <summary>
    /// Besides storing the sprite name, this widens the box collider to 2.25 times its width, so a
    /// width of 2 becomes 4.5 and contact starts farther out; a second call would widen it again.
    /// </summary>
    protected void SetIndicatorSprite(string value)
    {
        indicatorSprite = value;

        BoxCollider2D boxCollider2D;

        boxCollider2D = GetComponent<BoxCollider2D>();

        Vector2 size;
        
        size = boxCollider2D.size;
        size.x *= 2.25f;

        boxCollider2D.size = size;
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        UnitData unitData;

        unitData = GetUnitData(col);

        if (unitData == null)
        {
            return;
        }

        bool isItem;

        // A Unity object converts to true when it exists, so this is true when an Item component
        // is present.
        isItem = GetComponent<Item>();

        // Stay fires every physics step, and if this object is already recorded for the unit
        // nothing more is done.
        if (InteractableManager.Instance.dictUnitInteractable.ContainsKey(unitData) && InteractableManager.Instance.dictUnitInteractable[unitData] == this)
        {
            return;
        }

        if (InteractableManager.Instance.dictUnitItem.ContainsKey(unitData) && InteractableManager.Instance.dictUnitItem[unitData] == this)
        {
            return;
        }

        // The last object touched wins: another object's stay event overwrites the entry for the
        // same unit.
        if (isItem)
        {
            InteractableManager.Instance.dictUnitItem[unitData] = this;
        }
        else
        {
            InteractableManager.Instance.dictUnitInteractable[unitData] = this;
        }

        if (col.gameObject.GetComponent<Player>() == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(indicatorSprite))
        {
            CreateIndicator();
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        UnitData unitData;

        unitData = GetUnitData(col);

        if (unitData == null)
        {
            return;
        }

        Dictionary<UnitData, Interactable> dictUnitInteractable;

        dictUnitInteractable = InteractableManager.Instance.dictUnitInteractable;

        Dictionary<UnitData, Interactable> dictUnitItem;

        dictUnitItem = InteractableManager.Instance.dictUnitItem;

        // The entry is cleared only if it still points here, so leaving one object doesn't erase a
        // newer one the unit touched.
        if (dictUnitInteractable.ContainsKey(unitData) && dictUnitInteractable[unitData] == this)
        {
            dictUnitInteractable[unitData] = null;
        }

        if (dictUnitItem.ContainsKey(unitData) && dictUnitItem[unitData] == this)
        {
            dictUnitItem[unitData] = null;
        }

        if (col.gameObject.GetComponent<Player>() == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(indicatorSprite))
        {
            RemoveIndicator();
        }
    }

    private void CreateIndicator()
    {
        if (indicator != null)
        {
            return;
        }

        indicator = SpriteUtilities.CreatePrefab("DalveRexSystem/Interactable/Resources/Prefabs/Indicator", transform).AddComponent<Indicator>();

        SpriteUtilities.SetDepth(indicator.gameObject, 0);

        indicator.SetUp(indicatorSprite, GetComponent<BoxCollider2D>(), indicatorPos);
    }

    private void RemoveIndicator()
    {
        if (indicator == null)
        {
            return;
        }

        // The field is cleared at once while the indicator animates out and destroys itself.
        indicator.Remove();
        indicator = null;
    }

    private UnitData GetUnitData(Collision2D col)
    {
        Unit unit;

        unit = col.gameObject.GetComponent<Unit>();

        if (unit == null)
        {
            return null;
        }

        return unit.GetUnitData();
    }

    public virtual bool PerformInteraction(Unit unit)
    {
        return false;
    }

    public void SetItem(string value)
    {
        item = value;
    }

    public string GetItem()
    {
        return item;
    }

    public virtual void ApplyItem()
    {
        item = string.Empty;
    }

    /// <summary>
    /// Ready means no item is still required; ApplyItem clears it.
    /// </summary>
    public virtual bool GetReady()
	{
        return string.IsNullOrEmpty(item);
    }

    /// <summary>
    /// A player can't interact while peeking; other units always can.
    /// </summary>
    protected bool GetEnabled(Unit unit)
    {
        if (unit.GetComponent<Player>() != null && PeekManager.Instance.GetPeeking())
        {
            return false;
        }

        return true;
    }
}
