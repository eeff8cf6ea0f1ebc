using System.Collections.Generic;
using UnityEngine;

// An AreaMover that patrols its sector while it is not chasing: it walks to a few spots of its area
// (the "pos" stat holds the x it walks to), then ends the patrol on another floor of the same sector.
// It listens for its target (Decibel on the target's Emitter): a noise loud enough sends it along the route to the target.
public class Patroller : AreaMover {
    protected bool patrolling;
    protected bool endingPatrol;
    protected Decibel decibel;
    /// <summary>
    /// Waits and moves are counted in FixedUpdate steps. Random.Range on ints excludes the maximum,
    /// so waits run 50 to 149 steps and a patrol makes 2 to 4 moves.
    /// </summary>
    private int patrolWait;
    private int patrolWaitMin = 50;
    private int patrolWaitMax = 150;
    private int patrolMoves;
    private int patrolMovesMin = 2;
    private int patrolMovesMax = 5;
    private int routeCount;
    /// <summary>
    /// The route distance is recomputed on the first step and then every 26 steps (25 skipped
    /// steps, then one recompute).
    /// </summary>
    private int routeCountMax = 25;

    protected override void Awake() {
        base.Awake();
        // Creates "pos" when the unit data lacks it, before Decibel is handed the data.
        if(unitData.GetStat("pos") == null) {
            unitData.CreateCoreData("pos");
        }
        decibel = gameObject.AddComponent<Decibel>();
        decibel.SetUnitData(unitData);
    }

    protected override void OnEnable() {
        base.OnEnable();
        decibel.OnEventDecibelThreshold += HandleEventDecibelThreshold;
    }

    // A patroller of its own (a Chaser decides for itself) goes on along its route, else patrols here
    protected override void Start() {
        base.Start();
        if(this is Chaser) return;
        if(!CheckRoute()) {
            PreparePatrol();
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        decibel.OnEventDecibelThreshold -= HandleEventDecibelThreshold;
    }

    public void PreparePatrol() {
        patrolling = true;
        endingPatrol = false;
        patrolMoves = Random.Range(patrolMovesMin, patrolMovesMax);
        patrolWait = Random.Range(patrolWaitMin, patrolWaitMax);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        UpdateRouteDistance();
        Patrol();
    }

    private void UpdateRouteDistance() {
        if(routeCount > 0) {
            routeCount--;
            return;
        }
        routeCount = routeCountMax;
        AreaData areaData_ = GetUnitAreaData();
        AreaData targetAreaData = GetTargetUnitAreaData();
        if(areaData_ == null || targetAreaData == null) return;
        decibel.UpdateRouteDistance(areaData_, targetAreaData);
    }

    /// <summary>
    /// Each cycle waits, then walks to a random x. Once the moves run out, there is one more wait
    /// before leaving for another floor of the sector, and then patrolling stops.
    /// </summary>
    private void Patrol() {
        if(!patrolling || !GetEnabled()) return;
        if(patrolWait > 0) {
            patrolWait--;
            return;
        }
        if(endingPatrol) {
            patrolling = false;
            endingPatrol = false;
            SetPosXUndefined();
            MoveToDifferentFloorSameSector();
            return;
        }
        if(patrolMoves <= 0) {
            endingPatrol = true;
            patrolWait = Random.Range(patrolWaitMin, patrolWaitMax);
            return;
        }
        patrolMoves--;
        Area area = AreaManager.Instance.dictAreas[GetUnitAreaData().id];
        // Keeps the whole unit inside the area. For an area 10 wide and a unit 2 wide, x is picked
        // in -4..4.
        float maxX = area.GetBounds().x / 2f - unit.GetBounds().x / 2f;
        // A unit wider than its area gets 0, the centre.
        if(maxX < 0) maxX = 0;
        SetPosX(Random.Range(-maxX, maxX));
        AddTargetMover(GetPos());
    }

    /// <summary>
    /// On arrival during a patrol, the target x is cleared and a fresh wait starts.
    /// </summary>
    protected override void HandleEventMoved() {
        base.HandleEventMoved();
        if(patrolling) {
            SetPosXUndefined();
            patrolWait = Random.Range(patrolWaitMin, patrolWaitMax);
        }
    }

    // Heard the target: stop patrolling and take the route to its area
    private void HandleEventDecibelThreshold() {
        // The meter is reset on every threshold, even when the call then does nothing more.
        decibel.Reset();
        // While connector is set, or when the target is in the same area, nothing else happens.
        if(connector != null) return;
        if(!GetInSameArea()) {
            patrolling = false;
            endingPatrol = false;
            SetPosXUndefined();
            if(GetComponent<TargetMover>() != null) {
                unit.DestroyTargetMover();
            }
            List<AreaData> route = RouteManager.Instance.DetermineClosestRoute(GetUnitAreaData(), GetTargetUnitAreaData(), false);
            // The route is replaced, not appended to.
            unitData.GetStat("route").l = new List<string>();
            foreach(AreaData value in route) {
                unitData.GetList("route").Add(value.id);
            }
            MoveToNextRouteArea();
        }
    }

    public bool GetPosXDefined() {
        // int.MinValue marks "no target x". It is exactly representable as a float, so the exact
        // comparison holds.
        return unitData.GetStat("pos").x != int.MinValue;
    }

    public void SetPosX(float value) {
        unitData.GetStat("pos").x = value;
    }

    public void SetPosXUndefined() {
        unitData.GetStat("pos").x = int.MinValue;
    }

    public Vector3 GetPos() {
        return new Vector3(unitData.GetStat("pos").x, transform.localPosition.y, transform.localPosition.z);
    }
}
