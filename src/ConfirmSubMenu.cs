/*
 * Base for yes/no submenus. Awake finds both buttons under Buttons, and Start makes Yes the
 * default selection. No runs the inherited Back, while Yes calls the overridable ClickYesButton,
 * which does nothing here. Listeners are bound on each enable and removed on disable.
 */
using UnityEngine;

public class ConfirmSubMenu : SubMenu {
	protected UnityEngine.UI.Button yesButton;
	protected UnityEngine.UI.Button noButton;

	protected override void Awake() {
		base.Awake();

		yesButton = transform.Find("Buttons/YesButton").GetComponent<UnityEngine.UI.Button>();
		noButton = transform.Find("Buttons/NoButton").GetComponent<UnityEngine.UI.Button>();
	}

	protected override void Start() {
		base.Start();
		SetFirstObject(yesButton.gameObject);
	}

	private void OnEnable() {
		yesButton.onClick.AddListener(ClickYesButton);
		noButton.onClick.AddListener(Back);
	}

	private void OnDisable() {
		yesButton.onClick.RemoveListener(ClickYesButton);
		noButton.onClick.RemoveListener(Back);
	}

	protected virtual void ClickYesButton() {
		// NOTHING
	}
}
