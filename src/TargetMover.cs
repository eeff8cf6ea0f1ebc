/*
 * Steps the object toward a target point each physics step and raises OnEventMoved once both axes
 * arrive. int.MinValue marks an axis with no target. SetTarget turns the object toward the target,
 * or reports arrival at once if it is already there.
 */
using UnityEngine;

public class TargetMover : Mover {
	public delegate void EventMoved();
	public event EventMoved OnEventMoved;

	Vector2 target;

	void Awake() {
		target = new Vector2(int.MinValue, int.MinValue);
	}

	public void SetTarget(Vector2 value) {
		// A y of int.MinValue means only x has to match.
		if (transform.localPosition.x == value.x && (transform.localPosition.y == value.y || value.y == int.MinValue)) {
			ReachedTarget();
			return;
		}
		target = value;
		// == Scale ==
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;
		if (target.x > transform.localPosition.x) {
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

	void FixedUpdate() {
		if (StatusGlobals.Instance.GetPaused() || blocked) return;
		if (speed <= 0) return;
		// Both axes at the marker means no target is pending.
		if (target.x == int.MinValue && target.y == int.MinValue) return;
		float x = transform.localPosition.x;
		float y = transform.localPosition.y;
		bool xReached = false;
		// == X ==
		if (target.x == int.MinValue) {
			xReached = true;
		} else if (x < target.x) {
			// Speed is added each step and clamped: from x 0 toward 5 at speed 2, the steps give
			// 2, 4, 5.
			x += speed;
			if (x > target.x) {
				x = target.x;
			}
			SpriteUtilities.SetPosition(gameObject, x, y);
			if (x >= target.x) {
				xReached = true;
			}
		} else {
			// An x already equal to the target lands here too; clamping keeps it in place and
			// marks it reached.
			x -= speed;
			if (x < target.x) {
				x = target.x;
			}
			SpriteUtilities.SetPosition(gameObject, x, y);
			if (x <= target.x) {
				xReached = true;
			}
		}
		bool yReached = false;
		// == Y ==
		if (target.y == int.MinValue) {
			yReached = true;
		} else if (y < target.y) {
			y += speed;
			if (y > target.y) {
				y = target.y;
			}
			SpriteUtilities.SetPosition(gameObject, x, y);
			if (y >= target.y) {
				yReached = true;
			}
		} else {
			y -= speed;
			if (y < target.y) {
				y = target.y;
			}
			SpriteUtilities.SetPosition(gameObject, x, y);
			if (y <= target.y) {
				yReached = true;
			}
		}
		// == Reached ==
		if (xReached && yReached) {
			ReachedTarget();
		}
	}

	void ReachedTarget() {
		target = new Vector2(int.MinValue, int.MinValue);
		if (OnEventMoved != null) {
			OnEventMoved();
		}
	}
}
