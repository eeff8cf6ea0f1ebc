/*
 * Keeps keyboard or gamepad navigation working by selecting a default UI object whenever nothing
 * is selected. SetFirstObject stores the default and tries to select it. Update retries whenever a
 * horizontal or vertical axis is nonzero, so pressing a direction after focus is lost restores it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FirstObject : MonoBehaviour {
	public GameObject firstObject;

	protected EventSystem eventSystem;

	protected virtual void Awake() {
		eventSystem = FindObjectOfType<EventSystem>();
		EventSystem.current.SetSelectedGameObject(null);
	}

	protected virtual void Update() {
		if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) {
			FindFirstElement();
		}
	}

	public void SetFirstObject(GameObject obj) {
		firstObject = obj;
		FindFirstElement();
	}

	protected virtual void FindFirstElement() {
		// Never overrides an existing selection, and does nothing until a default is set.
		if (firstObject == null || eventSystem.currentSelectedGameObject != null) { return; }
		EventSystem.current.SetSelectedGameObject(firstObject);
	}

	protected virtual void OnDestroy() {
		// NOTHING
	}
}
