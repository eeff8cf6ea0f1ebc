/*
 * Holds the stat key under which a unit's item-slot capacity is read.
 */
using UnityEngine;

public class InventoryEnums
{
    public const string ITEM_SLOTS = "itemSlots";
}
