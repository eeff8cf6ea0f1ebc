/*
 * Moves horizontally toward a target unit until it is within 5 of it, facing the way it moves. It
 * copies the player's sneak and run buttons only when the target carries a Player.
 */
using UnityEngine;

public class Trailer : Mover {
	GameObject target;

	float gap = 5;

	public void SetTarget(Unit unit) {
		target = unit.gameObject;
		// Placed 0.3 further along z than the target.
		SpriteUtilities.SetDepth(gameObject, target.transform.localPosition.z + 0.3f);
	}

	public GameObject GetTarget() {
		return target;
	}

	void FixedUpdate() {
		if (StatusGlobals.Instance.GetPaused() || blocked) return;
		if (target == null)  return;
		if (speed <= 0) return;
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;
		float x = transform.localPosition.x;
		float y = transform.localPosition.y;
		float targetX = target.transform.localPosition.x;
		DetermineMoverState();
		// With the target at 20, the trailer moves right until 15 or left until 25, and stands
		// still anywhere between.
		if (targetX - gap > x) { // Move right
			x += speed;
			if (scaleX < 0) {
				scaleX *= -1;
			}
			if (x > targetX - gap) {
				x = targetX - gap;
			}
			SpriteUtilities.SetPosition(gameObject, x, y);
		} else if (targetX + gap < x) { // Move left
			x -= speed;
			if (scaleX > 0) {
				scaleX *= -1;
			}
			if (x < targetX + gap) {
				x = targetX + gap;
			}
			SpriteUtilities.SetPosition(gameObject, x, y);
		}
		SpriteUtilities.SetScale(gameObject, scaleX, scaleY);
	}

	void DetermineMoverState() {
		if (target.GetComponent<Player>() != null) {
			if (Input.GetButton("Sneak")) {
				SetMoverState(MoverStates.SNEAK);
				return;
			}
			if (Input.GetButton("Run")) {
				SetMoverState(MoverStates.RUN);
				return;
			}
		}
		SetMoverState(MoverStates.WALK);
	}
}
