/*
 * Turns the patrol behaviour into a chase. It counts down a random number of enabled fixed steps,
 * then follows or builds a route toward the target's area. In the target's area, with the target
 * sensed, it runs to a point just past the target, then arms the countdown again. A second,
 * narrower child sensor raises OnEventKO when it touches the target. The main sensor is three
 * times its default width and the unit moves at twice its speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chaser : Patroller {
    public delegate void EventKO();
    public event EventKO OnEventKO;
    private int chaseReadyCount;
    private int chaseReadyMin;
    private int chaseReadyMax;
    private bool attacking;
    private float offsetMin = 3f;
    private float offsetMax = 10f;
    private float armsOffset = 7f;
    private Sensor koSensor;

    protected override void Awake() {
        base.Awake();
        chaseReadyMin = 10;
        chaseReadyMax = 30;
        // The integer Random.Range excludes the maximum, so the wait is 10 to 29 steps.
        chaseReadyCount = UnityEngine.Random.Range(chaseReadyMin, chaseReadyMax);
        speedModifier = 2f;
        spineUnit.SetAnimation("chase", true, 2);
        sensor.GetBoxCollider2D().size = new Vector2(sensor.GetDefaultSize().x * 3f, sensor.GetDefaultSize().y);
        // With width 3x and offset 1.5x, the box still starts at the origin and reaches three
        // default widths forward.
        sensor.GetBoxCollider2D().offset = new Vector2(sensor.GetDefaultSize().x * 1.5f, sensor.GetDefaultSize().y / 2f);
        AddKOSensor();
    }

    private void AddKOSensor() {
        GameObject gameObject_ = new GameObject();
        gameObject_.name = "KOSensor";
        SpriteUtilities.SetParent(gameObject_, transform);
        koSensor = gameObject_.AddComponent<Sensor>();
        // The KO sensor is 0.45 of the default width, so it only triggers on close contact.
        koSensor.SetSensor(sensor.GetDefaultSize().x * 0.45f, sensor.GetDefaultSize().y);
        koSensor.OnEventCollisionEnter += HandleEventKOCollision;
    }

    private void OnDestroy() {
        koSensor.OnEventCollisionEnter -= HandleEventKOCollision;
        // The KO sensor object was created in AddKOSensor, so it is destroyed here along with the
        // chaser.
        Destroy(koSensor.gameObject);
    }

    private void HandleEventKOCollision(Unit collidedUnit) {
        if(GetInSameArea()) {
            if(collidedUnit.GetUnitData().GetString("id") == targetUnitData.GetString("id")) {
                if(collidedUnit.transform.localPosition.z != 11.9f) {
                    if(OnEventKO != null) {
                        OnEventKO();
                    }
                }
            }
        }
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        // Reached once the countdown has run out and the target is still sensed while no attack is
        // under way. Patrol, the pending mover and the route are all cleared and the countdown is
        // armed again. Chase is skipped for this step.
        if(chaseReadyCount == 0 && !attacking && collided) {
            patrolling = false;
            endingPatrol = false;
            chaseReadyCount = UnityEngine.Random.Range(chaseReadyMin, chaseReadyMax);
            unit.DestroyTargetMover();
            unitData.GetStat("route").l = new List<string>();
            SetPosXUndefined();
            return;
        }
        Chase();
    }

    private void Chase() {
        // The countdown only advances while GetEnabled is true, so it pauses during moves and
        // connector use.
        if(!GetEnabled()) return;
        if(chaseReadyCount > 0) {
            chaseReadyCount--;
            if(chaseReadyCount == 0) {
                // An existing route is followed first, if the current area connects to its next
                // hop.
                if(CheckRoute()) {
                    return;
                }
                List<AreaData> route = RouteManager.Instance.DetermineClosestRoute(
                    AreaManager.Instance.dictUnitDataAreaData[unitData],
                    AreaManager.Instance.dictUnitDataAreaData[GetTargetUnit().GetUnitData()],
                    false
                );
                // These ids are added to whatever the route already holds; it is not reset here.
                foreach(AreaData value in route) {
                    unitData.GetList("route").Add(value.id);
                }
                // With no hops, the chaser attacks if it senses the target and patrols otherwise.
                // The countdown then stays at zero until FixedUpdate or HandleEventMoved arms it
                // again.
                if(unitData.GetList("route").Count == 0) {
                    if(collided) {
                        Attack();
                    } else {
                        SetPosXUndefined();
                        PreparePatrol();
                    }
                } else {
                    MoveToNextRouteArea();
                }
            }
        }
    }

    private void Attack() {
        AreaData areaData = GetUnitAreaData();
        // Works only while no pos x is set, so repeated calls don't pick a new point.
        if (!GetPosXDefined()) {
            SetPosX(GetTargetUnit().transform.localPosition.x);
            float offset = Random.Range(offsetMin, offsetMax);
            // The point is pushed beyond the target, away from the chaser. For example, self at 0,
            // target at 20 and an offset of 5 give 25.
            if (transform.localPosition.x < unitData.GetStat("pos").x) {
                unitData.GetStat("pos").x += offset;
            } else {
                unitData.GetStat("pos").x -= offset;
            }
            // Clamps to the area's half width, minus half the unit width, minus armsOffset. For
            // example, an area 100 wide and a unit 10 wide give maxX = 50 - 5 - 7 = 38.
            float maxX = AreaManager.Instance.dictAreas[areaData.id].GetBounds().x / 2f - GetComponent<Unit>().GetBounds().x / 2f - armsOffset;
            if (unitData.GetStat("pos").x > 0 && unitData.GetStat("pos").x > maxX) {
                unitData.GetStat("pos").x = maxX;
            }
            if (unitData.GetStat("pos").x < 0 && unitData.GetStat("pos").x < -maxX) {
                unitData.GetStat("pos").x = -maxX;
            }
            attacking = true;
            AddTargetMover(GetPos());
        }
    }

    protected override void AddTargetMover(Vector3 pos) {
        if(moving || connector != null) return;
        base.AddTargetMover(pos);
        // The run animation is forced after the base call sets walk.
        spineUnit.ForceAnimation("run", true);
    }

    protected override void HandleEventMoved() {
        base.HandleEventMoved();
        if(attacking) {
            attacking = false;
            // The areas are compared as references. If the target has left the area, the chaser
            // routes after it.
            if(AreaManager.Instance.dictUnitDataAreaData[unitData] != AreaManager.Instance.dictUnitDataAreaData[GetTargetUnit().GetUnitData()]) {
                List<AreaData> route = RouteManager.Instance.DetermineClosestRoute(
                    AreaManager.Instance.dictUnitDataAreaData[unitData],
                    AreaManager.Instance.dictUnitDataAreaData[GetTargetUnit().GetUnitData()],
                    false
                );
                foreach (AreaData value in route) {
                    unitData.GetList("route").Add(value.id);
                }
                MoveToNextRouteArea();
            } else {
                SetPosXUndefined();
                // If the target is still sensed, the countdown is armed for another attack.
                // Otherwise the chaser goes back to patrolling.
                if(collided) {
                    chaseReadyCount = UnityEngine.Random.Range(chaseReadyMin, chaseReadyMax);
                } else {
                    PreparePatrol();
                }
            }
        }
    }
}
