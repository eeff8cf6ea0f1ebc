/*
 * Reset turns the child named Viewport off and on again.
 */
using UnityEngine;

public class ScrollPanel : MonoBehaviour {
	GameObject viewPort;

	void Awake() {
		viewPort = transform.Find("Viewport").gameObject;
	}

	public void Reset() {
		viewPort.SetActive(false);
		viewPort.SetActive(true);
	}
}
