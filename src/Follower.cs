/*
 * Each physics step, turns this object toward a target unit by setting the sign of its x scale:
 * positive when the target is to the right, negative otherwise. It changes only the scale.
 */
using UnityEngine;

public class Follower : MonoBehaviour {
	GameObject target;

	public void SetTarget(Unit unit) {
		target = unit.gameObject;
	}

	void FixedUpdate() {
		if (target == null) return;
		// == Scale ==
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;
		if (target.transform.localPosition.x > transform.localPosition.x) {
			if (scaleX < 0) {
				scaleX *= -1;
			}
		} else {
			if (scaleX > 0) {
				scaleX *= -1;
			}
		}
		SpriteUtilities.SetScale(gameObject, scaleX, scaleY);
	}
}
