/*
 * Holds a default speed and derives the working speed from a mover state.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
	protected string moverState;
	protected float defaultSpeed;
	protected float speed;

	public bool blocked;

	public void SetSpeed(float value) {
		defaultSpeed = value;
		SetMoverState(MoverStates.WALK);
	}

	public void SetMoverState(string value) {
		moverState = value;
		// Walk keeps the default, sneak halves it and run multiplies it by 1.75. A default of 2
		// gives 1 and 3.5, and an unknown state leaves speed unchanged.
		switch (moverState) {
			case MoverStates.WALK:
				speed = defaultSpeed;
				break;
			case MoverStates.SNEAK:
				speed = defaultSpeed * 0.5f;
				break;
			case MoverStates.RUN:
				speed = defaultSpeed * 1.75f;
				break;
		}
	}

	public string GetMoverState() {
		return moverState;
	}
}
