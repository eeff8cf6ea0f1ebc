/*
 * Flees from the target at three times normal speed and does not turn to face it. Start resumes a
 * flight that is already under way, or starts a new one toward another floor of the same sector.
 */
using UnityEngine;

public class Fleer : AreaMover {
    protected override void Start() {
        base.Start();
        directionChecked = true;
        speedModifier = 3f;
        // A flight with no hops left has ended. The flag is cleared and Remove raises
        // OnEventRemove.
        if(unitData.GetStat("fleeing").b) {
            if(unitData.GetList("route").Count == 0) {
                unitData.GetStat("fleeing").b = false;
                Remove();
                return;
            }
        }
        if(unitData.GetList("route").Count == 0) {
            // A new flight sets the flag so that a later Start knows to remove the unit once its
            // route runs out.
            unitData.GetStat("fleeing").b = true;
            MoveToDifferentFloorSameSector();
            return;
        }
        MoveToNextRouteArea();
    }

    protected override void AddTargetMover(Vector3 pos) {
        if(moving || connector != null) return;
        base.AddTargetMover(pos);
        spineUnit.ForceAnimation("flee", true);
    }
}
