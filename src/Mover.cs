using UnityEngine;

public class Mover : MonoBehaviour {
	protected string moverState;
	protected float defaultSpeed;
	protected float speed;

	public bool blocked;

	public void SetSpeed(float value) {
		defaultSpeed = value;
		SetMoverState("walk");
	}

	public void SetMoverState(string value) {
		moverState = value;
		switch (moverState) {
			case "walk":
				speed = defaultSpeed;
				break;
			case "sneak":
				speed = defaultSpeed * 0.5f;
				break;
			case "run":
				speed = defaultSpeed * 1.75f;
				break;
		}
	}

	public string GetMoverState() {
		return moverState;
	}
}
