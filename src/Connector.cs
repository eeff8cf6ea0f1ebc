/*
 * Wraps a Door component that it adds to itself. It passes the door's enter and entered events on
 * with its own ConnectorData, and applies that data's item and sound to the door. SetConnectorData
 * uses the door, so it only works after Awake.
 */
using UnityEngine;

public class Connector : MonoBehaviour {
    public delegate void EventConnect(UnitData unitData, ConnectorData connectorData);
    public event EventConnect OnEventConnect;
    public delegate void EventEnter(UnitData unitData, ConnectorData connectorData);
    public event EventEnter OnEventEnter;
    private ConnectorData connectorData;
    private Door door;

    private void Awake() {
        door = gameObject.AddComponent<Door>();
        // Empty until SetConnectorData sets a sound.
        door.sfx = string.Empty;
        door.OnEventEnter += HandleEventEnter;
        door.OnEventEntered += HandleEventEntered;
        door.OnEventUnlocked += HandleEventUnlocked;
    }

    private void OnDestroy() {
        if(door != null) {
            door.OnEventEnter -= HandleEventEnter;
            door.OnEventEntered -= HandleEventEntered;
            door.OnEventUnlocked -= HandleEventUnlocked;
        }
    }

    private void HandleEventEnter(UnitData unitData) {
        if (OnEventEnter != null) {
            OnEventEnter(unitData, connectorData);
        }
    }

    private void HandleEventEntered(UnitData unitData) {
        if (OnEventConnect != null) {
            OnEventConnect(unitData, connectorData);
        }
    }

    private void HandleEventUnlocked() {
        if(connectorData != null) {
            // Emptying the item marks the connector as unlocked.
            // AreaMover.MoveToRandomAdjacentSameSector prefers connectors like this.
            connectorData.item = string.Empty;
        }
    }

    public void PerformInteraction (Unit unit) {
        if(door == null) return;
        door.PerformInteraction(unit);
    }

    public void ConnectUnit(Unit unit) {
        if(door == null) return;
        door.ConnectUnit(unit);
    }

    public void SetConnectorData(ConnectorData value) {
        connectorData = value;
        if(!string.IsNullOrEmpty(connectorData.item)) {
            door.SetItem(connectorData.item);
        }
        if (!string.IsNullOrEmpty(connectorData.sfx)) {
            door.sfx = connectorData.sfx;
        } else {
            // "door" is the default sound when the data gives none.
            door.sfx = "door";
        }
    }
    
    public ConnectorData GetConnectorData() {
        return connectorData;
    }

    public bool GetReady() {
        return door.GetReady();
    }
}
