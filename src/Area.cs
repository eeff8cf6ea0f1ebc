/*
 * Builds one area's scene contents from an AreaData. On SetAreaData it turns tagged child objects
 * into Shelter and Connector components, then spawns units and items through the unit and item
 * managers. Connectors pass their enter and connect events to AreaManager, and OnDestroy drops
 * those subscriptions. Refresh runs after each unit is added or removed. It moves the whole area
 * to the origin while a Player unit is in it, and otherwise to the screen-size coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Area : MonoBehaviour
{
	private AreaData areaData;

	private Transform unitsTransform;

	private List<Item> items;

	private List<Unit> units;

	private List<Shelter> shelters;

	private List<Connector> connectors;

	/// <summary>
	/// Size of the back wall sprite, read once in Awake and returned by GetBounds.
	/// </summary>
	private Vector2 bounds;

	/// <summary>
	/// While true, Refresh leaves the area's position unchanged.
	/// </summary>
	public bool locked;

	private void Awake()
	{
		if (this == null || base.gameObject == null)
		{
			return;
		}
		// Requires a child at Background/Box/BackWall with a SpriteRenderer; its drawn size
		// becomes the area bounds.
		this.bounds = base.transform.Find("Background/Box/BackWall").GetComponent<SpriteRenderer>().size;
		this.unitsTransform = SpriteUtilities.CreateLayer("Units", base.transform);
		SpriteUtilities.CreateLayer("Items", base.transform);
	}

	public void SetAreaData(AreaData value, bool testOnly = false)
	{
		this.areaData = value;
		// Shelters and connectors are built even in test mode. With testOnly, units and items are
		// skipped, so the units list stays null and Refresh returns early.
		this.CreateShelters();
		this.CreateConnectors();
		if (!testOnly)
		{
			this.CreateUnits();
		}
		if (!testOnly)
		{
			this.CreateItems();
		}
	}

	public AreaData GetAreaData()
	{
		return this.areaData;
	}

	public Vector2 GetBounds()
	{
		return this.bounds;
	}

	private void CreateConnectors() {
        this.connectors = new List<Connector>(); 
        foreach (GameObject connectorObject in this.GetGameObjectsWithTag("connector")) { 
            // In narrative status the connector only gets a depth of 12 and no Connector
            // component. It is never added to the list, so GetConnector cannot find it.
            if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE) { 
                SpriteUtilities.SetDepth(connectorObject, 12f); 
            } else { 
                this.CreateConnector(connectorObject.AddComponent<Connector>()); 
            } 
        } 
    }

	private List<GameObject> GetGameObjectsWithTag(string tag)
	{
		List<GameObject> list = new List<GameObject>();
		// GetComponentsInChildren includes this object itself and skips inactive children, so
		// inactive tagged objects are never collected.
		foreach (Transform child in base.gameObject.GetComponentsInChildren<Transform>())
		{
			if (child.gameObject.tag == tag)
			{
				list.Add(child.gameObject);
			}
		}
		return list;
	}

	private void CreateConnector(Connector connector)
	{
		this.connectors.Add(connector);
		connector.OnEventEnter += this.HandleEventEnter;
		connector.OnEventConnect += this.HandleEventConnect;
		foreach (KeyValuePair<string, ConnectorData> keyValuePair in this.areaData.dictConnectorData)
		{
			ConnectorData value = keyValuePair.Value;
			// Data is matched by id or by name against the object name, and the first match wins.
			// The object is then renamed to the id so GetConnector can look it up by id; for
			// example, an object named Door whose data has name Door and id c1 becomes c1.
			if (value.id == connector.gameObject.name || value.name == connector.gameObject.name)
			{
				connector.SetConnectorData(value);
				connector.gameObject.name = value.id;
				return;
			}
		}
		Debug.LogWarning("Unable to find data for this connector: " + connector.gameObject.name);
	}

	public GameObject GetConnector(string connectorName)
	{
		// Null until SetAreaData has run.
		if (this.connectors == null)
		{
			return null;
		}
		foreach (Connector connector in this.connectors)
		{
			if (connector.gameObject.name == connectorName)
			{
				return connector.gameObject;
			}
		}
		return null;
	}

	public List<Connector> GetConnectors()
	{
		return this.connectors;
	}

	private void HandleEventEnter(UnitData unitData, ConnectorData connectorData)
	{
		AreaManager.Instance.Enter(unitData, connectorData);
	}

	private void HandleEventConnect(UnitData unitData, ConnectorData connectorData)
	{
		AreaManager.Instance.ConnectToArea(unitData, connectorData);
	}

	private void CreateShelters()
	{
		this.shelters = new List<Shelter>();
		foreach (GameObject shelterObject in this.GetGameObjectsWithTag("shelter"))
		{
			this.CreateShelter(shelterObject.AddComponent<Shelter>());
		}
	}

	private void CreateShelter(Shelter shelter)
	{
		this.shelters.Add(shelter);
	}

	public List<Shelter> GetShelters()
	{
		return this.shelters;
	}

	private void CreateUnits()
	{
		if (UnitManager.Instance.dictUnitData == null)
		{
			return;
		}
		this.units = new List<Unit>();
		foreach (AreaUnitData areaUnitData in this.areaData.areaUnitDataList)
		{
			// Units already present in dictUnits are skipped, as are names with no UnitData entry,
			// so each existing unit is not created twice.
			if (UnitManager.Instance.dictUnits != null && UnitManager.Instance.dictUnits.ContainsKey(areaUnitData.name))
			{
				continue;
			}
			if (!UnitManager.Instance.dictUnitData.ContainsKey(areaUnitData.name))
			{
				continue;
			}
			this.CreateUnit(UnitManager.Instance.dictUnitData[areaUnitData.name]);
		}
	}

	public GameObject CreateUnit(UnitData unitData)
	{
		// The unit's area is recorded before UnitManager creates it; a null result adds nothing
		// and skips Refresh.
		AreaManager.Instance.SetDictUnitDataAreaData(unitData, this.areaData);
		GameObject unitObject = UnitManager.Instance.CreateUnit(unitData);
		if (unitObject == null)
		{
			return null;
		}
		this.units.Add(unitObject.GetComponent<Unit>());
		this.Refresh();
		return unitObject;
	}

	public void RemoveUnit(Unit unit)
	{
		this.units.Remove(unit);
		UnityEngine.Object.Destroy(unit.gameObject);
		this.Refresh();
	}

	public Transform GetUnitsTransform()
	{
		return this.unitsTransform;
	}

	public List<Unit> GetUnits()
	{
		return this.units;
	}

	private void CreateItems() {
        this.items = new List<Item>(); 
        // An item is spawned only if it has data, its areas match this area, and the player does
        // not already own it.
        foreach (string id in this.areaData.items) { 
            if (ItemManager.Instance.dictItemData.ContainsKey(id)) { 
                ItemData itemData = ItemManager.Instance.dictItemData[id]; 
                if (ItemManager.Instance.GetAreasMatch(itemData, this.areaData)) { 
                    if (!UnitItemsManager.Instance.GetItemOwned(itemData)) { 
                        this.CreateItem(itemData); 
                    } 
                } 
            } 
        } 
    }
	
	private GameObject CreateItem(ItemData itemData)
	{
		GameObject itemObject = ItemManager.Instance.SpawnItem(itemData, this.areaData);
		if (itemObject == null)
		{
			return null;
		}
		this.items.Add(itemObject.GetComponent<Item>());
		return itemObject;
	}

	private void OnDestroy()
	{
		if (this.connectors == null)
		{
			return;
		}
		foreach (Connector connector in this.connectors)
		{
			connector.OnEventEnter -= this.HandleEventEnter;
			connector.OnEventConnect -= this.HandleEventConnect;
		}
	}
	private void Refresh() {
        if (this.locked) { 
            return; 
        } 
        if (this.units == null) { 
            return; 
        } 
        if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE) { 
            return; 
        } 
        // Only a unit carrying a Player component counts; other units alone send the area to the
        // screen-size position.
        bool playerInArea = false; 
        foreach (Unit unit in this.units) { 
            if (unit.gameObject.GetComponent<Player>() != null) { 
                playerInArea = true; 
                break; 
            } 
        } 
        if (playerInArea) { 
            // While a peek area is set, the area is not moved back to the origin.
            if (PeekManager.Instance.GetPeekArea() == null) { 
                SpriteUtilities.SetPosition(base.gameObject, 0f, 0f); 
            } 
        } else { 
            SpriteUtilities.SetPosition(base.gameObject, Screen.width, Screen.height); 
        }
    }
}
