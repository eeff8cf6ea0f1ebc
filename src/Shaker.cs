/*
 * Jitters the object around its starting local position for a fixed number of frames, then
 * restores it and removes itself.
 */
using UnityEngine;

public class Shaker : MonoBehaviour {
	int shakeCount;
	int shakeAmount = 10;

	Vector3 defaultPos;

	float shakeOffset = 0.5f;

	void Awake() {
		defaultPos = transform.localPosition;
		shakeCount = shakeAmount;
	}

	void Update() {
		CheckShake();
		if (shakeCount == 0) {
			Destroy(GetComponent<Shaker>());
		}
	}

	void CheckShake() {
		// With a count of 10, frames 1 to 9 shift each axis by up to 0.5 either way. Frame 10
		// restores the start position, and Update then destroys the component.
		if (shakeCount > 0) {
			shakeCount--;
			if (shakeCount <= 0) {
				transform.localPosition = defaultPos;
			} else {
				Vector3 pos = defaultPos;
				if (Random.value > 0.5f) {
					pos.x += Random.Range(0, shakeOffset);
				} else {
					pos.x -= Random.Range(0, shakeOffset);
				}
				if (Random.value > 0.5f) {
					pos.y += Random.Range(0, shakeOffset);
				} else {
					pos.y -= Random.Range(0, shakeOffset);
				}
				transform.localPosition = pos;
			}
		}
	}
}
