/*
 * Moves the unit sideways from the Horizontal axis each physics step. It flips the unit to face
 * the way it moves, picks walk, sneak or run from held buttons, and clamps it inside its area.
 */
using UnityEngine;

public class Player : Mover {
	float boundsOffset = 1.5f;

	void FixedUpdate() {
		if (StatusGlobals.Instance.GetPaused() || blocked) return;
		float x = transform.localPosition.x;
		float y = transform.localPosition.y;
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;
		if (Input.GetAxis("Horizontal") != 0) {
			DetermineMoverState();
			if (Input.GetAxis("Horizontal") > 0) {
				x += speed;
				if (scaleX < 0) {
					scaleX *= -1;
				}
			} else {
				x -= speed;
				if (scaleX > 0) {
					scaleX *= -1;
				}
			}
			// Out of bounds
			if (GetComponent<Unit>() != null) {
				// The limit is half the area width less 1.5 times half the unit width. An area of
				// 100 and a unit of 4 give 50 - 3 = 47, so x stays within -47..47.
				float xOut = (AreaManager.Instance.dictAreas[AreaManager.Instance.dictUnitDataAreaData[GetComponent<Unit>().GetUnitData()].id].GetBounds().x / 2) - (GetComponent<Unit>().GetBounds().x / 2) * boundsOffset;
				if (x < -xOut) {
					x = -xOut;
				}
				if (x > xOut) {
					x = xOut;
				}
			}
			SpriteUtilities.SetScale(gameObject, scaleX, scaleY);
			SpriteUtilities.SetPosition(gameObject, x, y);
		}
	}

	void DetermineMoverState() {
		if (blocked) return;
		if (Input.GetButton("Sneak")) {
			SetMoverState(MoverStates.SNEAK);
			return;
		}
		if (Input.GetButton("Run")) {
			SetMoverState(MoverStates.RUN);
			return;
		}
		SetMoverState(MoverStates.WALK);
	}
}
