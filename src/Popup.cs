/*
 * Shows or hides its object, then raises the matching event, so listeners already see the new
 * active state.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	public delegate void EventShow();
	public event EventShow OnEventShow;

	public delegate void EventHide();
	public event EventHide OnEventHide;

	public virtual void Show() {
		gameObject.SetActive(true);
		if (OnEventShow != null) OnEventShow();
	}

	public virtual void Hide() {
		gameObject.SetActive(false);
		if (OnEventHide != null) OnEventHide();
	}
}
