/*
 * Dims a backdrop Image using the show and hide events of the child popups found at Start. A show
 * raises its alpha to 0.75, and a hide that leaves none of them active drops it to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Overlay : MonoBehaviour {
	Image image;

	List<Popup> popups;

	float alpha = 0.75f;

	void Start() {
		image = gameObject.GetComponent<Image>();
		popups = new List<Popup>();
		foreach (Transform child in transform) {
			if (child.GetComponent<Popup>() != null) {
				Popup popup = child.GetComponent<Popup>();
				popups.Add(popup);
				popup.OnEventShow += HandleEventShow;
				popup.OnEventHide += HandleEventHide;
			}
		}
		if (GetAllPopupsHidden()) {
			UIUtilities.SetAlpha(image, 0);
		}
	}

	void HandleEventShow() {
		UIUtilities.SetAlpha(image, alpha);
	}

	void HandleEventHide() {
		// Popup.Hide deactivates its object before raising the event, so the popup being hidden
		// already counts as inactive here.
		if (GetAllPopupsHidden()) {
			UIUtilities.SetAlpha(image, 0);
		}
	}

	bool GetAllPopupsHidden() {
		foreach (Popup popup in popups) {
			if (popup.gameObject.activeInHierarchy) {
				return false;
			}
		}
		return true;
	}

	void OnDestroy() {
		if (popups != null) {
			foreach (Popup popup in popups) {
				popup.OnEventShow -= HandleEventShow;
				popup.OnEventHide -= HandleEventHide;
			}
		}
	}
}
