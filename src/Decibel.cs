/*
 * Builds up noise from the target unit's emitter. Each emit adds to a counter, depending on how
 * the target moves and how many areas separate the two units. The counter goes down by one each
 * frame. When it reaches 300, OnEventDecibelThreshold fires once, and no more noise is added until
 * Reset. SetUnitData must run before the first Update.
 */
using UnityEngine;

public class Decibel : MonoBehaviour {
    public delegate void EventDecibelThreshold ();
    public event EventDecibelThreshold OnEventDecibelThreshold;
    /// <summary>
    /// Holds the count of areas on the closest route, set by UpdateRouteDistance.
    /// </summary>
    private int routeDistance;
    private int decibelCount;
    private int decibelThreshold = 300;
    private UnitData unitData;
    private Unit targetUnit;
    private Emitter targetUnitEmitter;
    private bool crossed;

    private void Update() {
        // The target and its emitter are found lazily, so the target can be registered after this
        // component.
        if(targetUnit == null) {
            targetUnit = UnitManager.Instance.dictUnits[unitData.GetStat("target").s];
        }
        if (targetUnitEmitter == null) {
            targetUnitEmitter = targetUnit.GetComponent<Emitter>();
            targetUnitEmitter.OnEventEmit += HandleEventEmit;
            targetUnitEmitter.OnEventDestroy += ClearTargetUnitEmitterListeners;
        }
        CheckDecibel();
    }

    private void CheckDecibel() {
        if(decibelCount > 0) {
            decibelCount--;
        }
    }

    private void OnDestroy() {
        ClearTargetUnitEmitterListeners();
    }

    public void SetUnitData(UnitData value) {
        unitData = value;
    }

    public int GetRouteDistance() {
        return routeDistance;
    }
    
    public void UpdateRouteDistance(AreaData areaData, AreaData targetAreaData) {
        routeDistance = RouteManager.Instance.DetermineClosestRoute(areaData, targetAreaData, false).Count;
    }

    private void HandleEventEmit(int decibel, bool max = false) {
        // A max emit adds a full threshold, so it crosses right away unless the counter has
        // already crossed.
        if(max) {
            RaiseDecibel(decibelThreshold);
            return;
        }
        float walkDistance = 20;
        float runDistance = 50;
        float distance = SpriteUtilities.GetDistance(gameObject, targetUnit.gameObject);
        switch(targetUnit.GetComponent<SpineUnit>().GetMoverState()) {
            case MoverStates.WALK:
                // Walking is only heard in the same area, within 20 units.
                if(routeDistance <= 0) {
                    if(distance < walkDistance) {
                        RaiseDecibel(decibel);
                    }
                }
                break;
            case MoverStates.RUN:
                // Running is heard within 50 units from one or two areas away, and at any distance
                // in the same area. Other mover states add nothing.
                if (routeDistance == 1 || routeDistance == 2) {
                    if (distance < runDistance) {
                        RaiseDecibel(decibel);
                    }
                }
                if (routeDistance == 0) {
                    RaiseDecibel(decibel);
                }
                break;
        }
    }

    private void RaiseDecibel(int value) {
        if (crossed) return;
        decibelCount += value;
        // For example, 280 + 40 = 320 crosses. The counter is clamped to 300 and the event fires.
        if (decibelCount >= decibelThreshold) {
            crossed = true;
            decibelCount = decibelThreshold;
            if (OnEventDecibelThreshold != null) {
                OnEventDecibelThreshold();
            }
        }
    }

    private void ClearTargetUnitEmitterListeners() {
        // The emitter reference stays set, so Update does not subscribe again.
        if (targetUnitEmitter == null) return;
        targetUnitEmitter.OnEventEmit -= HandleEventEmit;
        targetUnitEmitter.OnEventDestroy -= ClearTargetUnitEmitterListeners;
    }

    public void Reset() {
        crossed = false;
        decibelCount = 0;
    }
}
