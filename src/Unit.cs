/*
 * Binds a unit's data to its scene object and adds or removes the behaviours that drive it: player
 * control, trailing, facing, sensing, shaking and moving to a point. Size stats set its bounds and
 * collider. Kill marks the unit dead and removes it from its area and from UnitManager before
 * destroying the object. When a TargetMover arrives, it is destroyed and the arrival is passed on
 * through Unit's own OnEventMoved.
 */
using UnityEngine;

public class Unit : MonoBehaviour {
	public delegate void EventMoved();
	public event EventMoved OnEventMoved;

	UnitData unitData;
	TargetMover targetMover;

	Vector2 bounds;

	public void SetUnitData(UnitData value) {
		unitData = value;
		bounds = new Vector2(unitData.GetStat("size").x, unitData.GetStat("size").y);
		BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
		// Without a BoxCollider2D the method stops here, so the dead check below is skipped.
		if (boxCollider2D == null) return;
		boxCollider2D.size = bounds;
		// The collider is raised by half its height so its bottom edge sits on the object's
		// origin.
		boxCollider2D.offset = new Vector2(0, unitData.GetStat("size").y / 2);
		if (unitData.GetStat("dead").b) {
			Kill();
		}
	}

	public UnitData GetUnitData() {
		return unitData;
	}

	public Vector2 GetBounds() {
		return bounds;
	}

	public void Kill() {
		unitData.GetStat("dead").b = true;
		AreaData areaData = AreaManager.Instance.dictUnitDataAreaData[unitData];
		Area area = AreaManager.Instance.dictAreas[areaData.id];
		int index = -1;
		// Linear search by reference. A unit missing from the list is skipped, and the cleanup
		// below still runs.
		for (int i = 0; i < area.GetUnits().Count; ++i) {
			if (area.GetUnits()[i] == this) {
				index = i;
				break;
			}
		}
		if (index != -1) {
			area.GetUnits().RemoveAt(index);
		}
		AreaManager.Instance.dictUnitDataAreaData[unitData] = null;
		UnitManager.Instance.dictUnitData.Remove(unitData.GetStat("id").s);
		UnitManager.Instance.dictUnits.Remove(unitData.GetStat("id").s);
		Destroy(gameObject);
	}

	public void Shake() {
		if (GetComponent<Shaker>() != null) return;
		gameObject.AddComponent<Shaker>();
	}

	public void AddPlayer(float speedModifier = 1) {
		// Not added in narrative status, and at most one Player per object.
		if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE) return;
		if (GetComponent<Player>() != null) return;
		Player player = gameObject.AddComponent<Player>();
		player.SetSpeed(unitData.GetFloat(Stats.SPEED) * speedModifier);
		UnitManager.Instance.SetPlayer(player);
	}

	public void RemovePlayer() {
		Destroy(GetComponent<Player>());
	}

	public void AddSensor() {
		GameObject obj = new GameObject();
		obj.name = "Sensor";
        obj.transform.SetParent(transform);
		obj.AddComponent<Sensor>().SetSensor(unitData.GetStat("sensor").x, unitData.GetStat("sensor").y);
	}

	public void RemoveSensor() {
		Destroy(transform.Find("Sensor").gameObject);
	}

	public void AddFollower(Unit unit) {
		if (GetComponent<Follower>() != null) return;
		Follower follower = gameObject.AddComponent<Follower>();
		follower.SetTarget(unit);
	}

	public void RemoveFollower() {
		Destroy(GetComponent<Follower>());
	}

	public void AddTrailer(Unit unit, float speedModifier = 1) {
		if (StatusGlobals.Instance.status == StatusGlobals.NARRATIVE) return;
		if (GetComponent<Trailer>() != null) return;
		Trailer unitTrailer = gameObject.AddComponent<Trailer>();
		unitTrailer.SetTarget(unit);
		unitTrailer.SetSpeed(unitData.GetFloat(Stats.SPEED) * speedModifier);
	}

	public void RemoveTrailer() {
		Destroy(GetComponent<Trailer>());
	}

	public void AddTargetMover(Vector3 target, float speedModifier = 1) {
		if (targetMover != null) {
			// The old mover is unsubscribed before destruction so its event can no longer reach
			// DestroyTargetMover.
			targetMover.OnEventMoved -= DestroyTargetMover;
			Destroy(targetMover);
		}
		targetMover = gameObject.AddComponent<TargetMover>();
		targetMover.OnEventMoved += DestroyTargetMover;
		targetMover.SetSpeed(unitData.GetFloat(Stats.SPEED) * speedModifier);
		// Speed is set before the target. If the unit already stands at the target, SetTarget
		// reports arrival and DestroyTargetMover runs during this call.
		targetMover.SetTarget(target);
	}

	public void DestroyTargetMover() {
		if (targetMover != null) {
			targetMover.OnEventMoved -= DestroyTargetMover;
		}
		targetMover = null;
		Destroy(GetComponent<TargetMover>());
		if (OnEventMoved != null) {
			OnEventMoved();
		}
	}

	protected virtual void OnDestroy() {
		if (targetMover != null) {
			targetMover.OnEventMoved -= DestroyTargetMover;
		}
	}
}
