/*
 * Moves a non-player unit between spots and areas, and watches for the unit named by its "target"
 * stat. Each move is queued through unit.AddTargetMover, and only one can be pending at a time.
 * Routes are kept as a list of area ids in the unit data's "route" stat, and MoveToNextRouteArea
 * takes one area off the front each time. When the unit stops exactly on the x of the connector it
 * was heading for, and that connector is ready, the connector performs its interaction.
 * HandleEventMoved clears the moving flag and CheckConnector then uses or drops the connector,
 * after which subclasses can start new moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaMover : SpineEventHandler {
    public delegate void EventCollided();
    public event EventCollided OnEventCollided;
    public delegate void EventRemove();
    public event EventRemove OnEventRemove;
    protected SpineUnit spineUnit;
    protected Unit unit;
    protected UnitData unitData;
    protected AreaData areaData;
    protected Connector connector;
    /// <summary>
    /// Set by AddTargetMover and cleared by HandleEventMoved. While it is true, every new move is
    /// refused.
    /// </summary>
    protected bool moving = false;
    /// <summary>
    /// Looked up once in Awake. If the "target" stat later names another unit, these checks still
    /// use the first one, while GetTargetUnit reads the stat again on each call.
    /// </summary>
    protected UnitData targetUnitData;
    protected float speedModifier = 1f;
    protected Sensor sensor;
    protected bool collided = false;
    protected bool directionChecked = false;
    /// <summary>
    /// Starts true and is counted down over blockedMax unpaused fixed steps in FixedUpdate. With
    /// the value 60, that is 60 such steps.
    /// </summary>
    protected bool blocked = false;
    private int blockedCount = 0;
    private int blockedMax = 60;

    protected virtual void Awake() {
        // The unit starts blocked for a full countdown.
        blockedCount = blockedMax;
        blocked = true;
        spineUnit = GetComponent<SpineUnit>();
        unit = GetComponent<Unit>();
        unitData = unit.GetUnitData();
        // UnitManager must already hold the unit named by the "target" stat when Awake runs, or
        // this dictionary lookup throws.
        targetUnitData = UnitManager.Instance.dictUnits[unitData.GetStat("target").s].GetUnitData();
        sensor = transform.Find("Sensor").GetComponent<Sensor>();
        // The sensor box is reset to its default size. Its offset of half that size places the box
        // from the unit's origin toward positive x and y.
        sensor.GetBoxCollider2D().size = new Vector2(sensor.GetDefaultSize().x, sensor.GetDefaultSize().y);
        sensor.GetBoxCollider2D().offset = new Vector2(sensor.GetDefaultSize().x / 2f, sensor.GetDefaultSize().y / 2f);
        SpriteUtilities.SetPosition(sensor.gameObject, 0f, 0f);
        spineUnit.SetAnimation("idle", true);
    }

    protected override void OnEnable() {
        base.OnEnable();
        unit.OnEventMoved += HandleEventMoved;
        sensor.OnEventCollisionEnter += HandleEventCollisionEnter;
        sensor.OnEventCollisionExit += HandleEventCollisionExit;
    }
    
    protected override void OnDisable() {
        base.OnDisable();
        unit.OnEventMoved -= HandleEventMoved;
        sensor.OnEventCollisionEnter -= HandleEventCollisionEnter;
        sensor.OnEventCollisionExit -= HandleEventCollisionExit;
    }

    private void HandleEventCollisionEnter(Unit collidedUnit) {
        // Hits only count while this unit and the target share an area. Exit, below, clears
        // collided with no area check.
        if(GetInSameArea()) {
            if(collidedUnit.GetUnitData().GetString("id") == targetUnitData.GetString("id")) {
                // A target whose local z is exactly 11.9 is ignored. This is an exact float
                // comparison.
                if(collidedUnit.transform.localPosition.z != 11.9f) {
                    if(OnEventCollided != null) {
                        OnEventCollided();
                    }
                    collided = true;
                }
            }
        }
    }

    private void HandleEventCollisionExit(Unit collidedUnit) {
        // Any exit by the target clears collided, even in another area, so a stale true can't last
        // after the target leaves the sensor.
        if(collidedUnit.GetUnitData().GetString("id") == targetUnitData.GetString("id")) {
            collided = false;
        }
    }

    protected virtual void FixedUpdate() {
        // The facing runs once. Because it comes before the pause check, it also runs while
        // paused.
        if(!directionChecked) {
            FaceTargetUnit();
        }
        if(StatusGlobals.Instance.GetPaused()) return;
        // The block countdown only advances on unpaused steps. Once it reaches zero it stays
        // there.
        if(blockedCount > 0) {
            blockedCount--;
            if (blockedCount <= 0) {
                blocked = false;
            }
        }
        CheckConnector();
    }

    protected bool GetEnabled() {
        if(StatusGlobals.Instance.GetPaused()) return false;
        // A pending move, a connector not yet used or a chosen destination area each stop
        // subclasses from starting new behaviour.
        if(moving || connector != null || areaData != null) return false;
        return true;
    }

    protected bool GetInSameArea() {
        return GetUnitAreaData().id == GetTargetUnitAreaData().id;
    }

    /// <summary>
    /// Flips the sign of the x scale so the unit faces the target. For example, with a scale of 1,
    /// self at x 0 and target at x -5, dir becomes -1. If the two x values are equal, or the units
    /// are in different areas, the scale is left unchanged, but directionChecked is still set.
    /// </summary>
    protected virtual void FaceTargetUnit () {
        directionChecked = true;
        AreaData areaData_ = GetUnitAreaData();
        AreaData targetAreaData = GetTargetUnitAreaData();
        if(areaData_.id == targetAreaData.id) {
            float dir = transform.localScale.x;
            if (GetTargetUnit().transform.localPosition.x < transform.localPosition.x) {
                if(unit.transform.localScale.x > 0) {
                    dir = dir * -1;
                }
            }
            if (GetTargetUnit().transform.localPosition.x > transform.localPosition.x) {
                if (unit.transform.localScale.x < 0) {
                    dir = dir * -1;
                }
            }
            unit.transform.localScale = new Vector3(dir, unit.transform.localScale.y, unit.transform.localScale.z);
        }
    }

    protected void Remove() {
        if (OnEventRemove != null) {
            OnEventRemove();
        }
    }

    // Add a target mover on the current floor for x position a minimum distance from the current position
    protected void MoveToRandomPosition(float minSearchDistancePercentage = 0.5f) {
        if(moving || connector != null) return;
        Vector3 pos = transform.localPosition;
        AreaData unitAreaData = AreaManager.Instance.dictUnitDataAreaData[unit.GetUnitData()];
        Area area = AreaManager.Instance.dictAreas[unitAreaData.id];
        float allowedDistance = ((area.GetBounds().x - unit.GetBounds().x / 2f) / 2) * minSearchDistancePercentage;
        int loops = 0;
        int max = 30;
        bool valid = false;
        float x = 0f;
        float calcSearchDistance = 0f;
        while(!valid) {
            x = Random.Range(0, area.GetBounds().x / 2 - unit.GetBounds().x / 2) * (Random.Range(0, 2) * 2 - 1);
            // calcSearchDistance is the absolute horizontal gap between the candidate and the
            // current x.
            if (x > transform.localPosition.x) {
                calcSearchDistance = x - transform.localPosition.x;
            } else {
                calcSearchDistance = transform.localPosition.x - x;
            }
            if(calcSearchDistance < 0) {
                if (calcSearchDistance * -1 > allowedDistance) {
                    valid = true;
                }
            } else {
                if (calcSearchDistance > allowedDistance) {
                    valid = true;
                }
            }
            loops++;
            // After 30 tries, the last candidate is taken even if it is closer than
            // allowedDistance.
            if (loops == max) {
               valid = true;
            }
         }
         // Only x changes here. AddTargetMover then overwrites y.
         pos.x = x;
         AddTargetMover(pos);
    }

    // Add a target mover in the same sector but a different area at random
     protected void MoveToDifferentFloorSameSector() {
        if(moving || connector != null) return;
        AreaData unitAreaData = AreaManager.Instance.dictUnitDataAreaData[unit.GetUnitData()];
        List<AreaData> validTargetAreaData = new List<AreaData>();
        // Candidates are every known area in the same sector on another floor, wherever they are.
        // The route to the chosen one comes from RouteManager.
        foreach(AreaData value in AreaManager.Instance.dictAreaData.Values) {
            if(value.sector == unitAreaData.sector && value.floor != unitAreaData.floor) {
                validTargetAreaData.Add(value);
            }
        }
        // If the sector has no other floor, the unit falls back to a neighbouring area.
        if(validTargetAreaData.Count == 0) {
            MoveToRandomAdjacentSameSector();
            return;
        }
        List<AreaData> route = RouteManager.Instance.DetermineClosestRoute(unitAreaData, validTargetAreaData[Random.Range(0, validTargetAreaData.Count)], false);
        // The stored route is replaced, not appended to. An empty route leaves the unit where it
        // is.
        unitData.GetStat("route").l = new List<string>();
        foreach (AreaData value in route) {
            unitData.GetList("route").Add(value.id);
        }
        if(unitData.GetList("route").Count == 0) {
            return;
        }
        MoveToNextRouteArea();
    }

    // Add a target mover to an adjacent area in the same sector at random
    protected void MoveToRandomAdjacentSameSector() {
        if(moving || connector != null) return;
        AreaData unitAreaData = AreaManager.Instance.dictUnitDataAreaData[unit.GetUnitData()];
        List<AreaData> validTargetAreaData = new List<AreaData>();
        // Connectors with an empty item are preferred. Connector.HandleEventUnlocked empties the
        // item when its door unlocks.
        foreach(KeyValuePair<string, ConnectorData> entry in unitAreaData.dictConnectorData) {
            if(string.IsNullOrEmpty(entry.Value.item)) {
                AreaData targetAreaData = AreaManager.Instance.dictAreaData[entry.Value.targetArea];
                if (targetAreaData.sector == unitAreaData.sector) {
                    validTargetAreaData.Add(targetAreaData);
                }
            }
        }
        // If no free connector leads into the same sector, any connector target is allowed,
        // including locked ones and ones in other sectors.
        if (validTargetAreaData.Count == 0) {
            foreach (KeyValuePair<string, ConnectorData> entry in unitAreaData.dictConnectorData) {
                validTargetAreaData.Add(AreaManager.Instance.dictAreaData[entry.Value.targetArea]);
            }
        }
        // The route becomes a single-hop list. It stays empty if the area has no connectors at
        // all.
        unitData.GetStat("route").l = new List<string>();
        if (validTargetAreaData.Count > 0) {
            unitData.GetList("route").Add(validTargetAreaData[Random.Range(0, validTargetAreaData.Count)].id);
        }
        if(unitData.GetList("route").Count == 0) {
            return;
        }
        MoveToNextRouteArea();
    }

    /// <summary>
    /// Returns true only when a route exists and the current area has a connector leading to the
    /// route's first area. In that case it also starts the move.
    /// </summary>
    protected bool CheckRoute() {
        if(unitData.GetList("route").Count == 0) {
            return false;
        }
        if(!CheckConnectorInArea()) {
            return false;
        }
        MoveToNextRouteArea();
        return true;
    }

    private bool CheckConnectorInArea() {
        AreaData nextAreaData = AreaManager.Instance.dictAreaData[unitData.GetList("route")[0]];
        if(!AreaManager.Instance.dictAreas.ContainsKey(GetUnitAreaData().id)) {
            return false;
        }
        foreach(Connector connector_ in AreaManager.Instance.dictAreas[GetUnitAreaData().id].GetConnectors()) {
            // Connectors whose target is not in dictAreas are skipped.
            if(!AreaManager.Instance.dictAreas.ContainsKey(connector_.GetConnectorData().targetArea)) {
                continue;
            }
            if(AreaManager.Instance.dictAreaData[connector_.GetConnectorData().targetArea].id == nextAreaData.id) {
                return true;
            }
        }
        return false;
    }

    protected void MoveToNextRouteArea() {
        if(unitData.GetList("route").Count == 0) {
            return;
        }
        // The head is removed even when MoveToArea finds no matching connector, so that hop is
        // dropped.
        MoveToArea(AreaManager.Instance.dictAreaData[unitData.GetList("route")[0]]);
        unitData.GetList("route").RemoveAt(0);
    }

    /// <summary>
    /// Stores the destination, then walks to the first connector in the current area whose target
    /// has the same id. Only that connector is remembered for CheckConnector.
    /// </summary>
    protected void MoveToArea(AreaData value) {
        areaData = value;
        AreaData unitAreaData = GetUnitAreaData();
        Area unitArea = AreaManager.Instance.dictAreas[unitAreaData.id];
        foreach (Connector connector_ in unitArea.GetConnectors()) {
            if (!AreaManager.Instance.dictAreaData.ContainsKey(connector_.GetConnectorData().targetArea)) {
                continue;
            }
            AreaData targetAreaData = AreaManager.Instance.dictAreaData[connector_.GetConnectorData().targetArea];
            if (targetAreaData.id == areaData.id) {
                AddTargetMover(connector_.gameObject.transform.localPosition);
                connector = connector_;
                break;
            }
        }
    }

    protected AreaData GetUnitAreaData() {
        return AreaManager.Instance.dictUnitDataAreaData[unitData];
    }

    protected Unit GetTargetUnit() {
        return UnitManager.Instance.dictUnits[unitData.GetStat("target").s];
    }

    protected AreaData GetTargetUnitAreaData(){
        return AreaManager.Instance.dictUnitDataAreaData[targetUnitData];
    }

    protected virtual void AddTargetMover(Vector3 pos) {
        if(moving || connector != null) return;
        moving = true;
        // Callers' y is replaced with int.MinValue before the position reaches
        // Unit.AddTargetMover.
        pos.y = int.MinValue;
        unit.AddTargetMover(pos, speedModifier);
        // Subclasses force their own animation after this call.
        spineUnit.SetAnimation("walk", true);
    }

    protected void CheckConnector() {
        // Acts only after the unit has stopped and the door reports ready.
        if(!moving && connector != null && connector.GetReady()) {
            if(CheckConnectorInPosition()) {
                PerformInteraction();
            } else {
                // If the unit stopped anywhere else, the connector is dropped so new moves are
                // allowed again.
                connector = null;
            }
        }
    }
    
    private bool CheckConnectorInPosition() {
        if(connector == null) return false;
        // Exact float equality with the connector's local x.
        return transform.localPosition.x == connector.gameObject.transform.localPosition.x;
    }

    protected virtual void PerformInteraction() {
        blocked = true;
        connector.PerformInteraction(unit);
    }

    protected virtual void HandleEventMoved() {
        // The connector is kept here on purpose. The next FixedUpdate passes it to CheckConnector.
        areaData = null;
        moving = false;
        spineUnit.SetAnimation("idle", true);
    }

    public bool GetBlocked() {
        return blocked;
    }
}
