/*
 * Opens the pause or lose submenu and tracks the menu flag in StatusGlobals. SetAction chooses
 * between the action and narrative pause scripts, which are used both on Cancel and as the Back
 * target. The ready flag set in Start ignores Cancel before the first frame.
 */
using UnityEngine;

public class PauseMenuHandler : Menu {
	private bool action;
	private bool ready;

	protected override void Awake() {
		base.Awake();

		backSubMenu = "CleaPauseSubMenu";

		SetAction(true);
	}

	private void Start() {
		ready = true;
	}

	public void SetAction(bool value) {
		action = value;
		if(action) {
			backSubMenuScript = "CleaPauseSubMenu";
		} else {
			backSubMenuScript = "CleaNarrativePauseSubMenu";
		}
	}

	// Update is called once per frame
	private void LateUpdate() {
		// No pause menu opens while the inventory is open.
		if(StatusGlobals.Instance.inventory) { return; }

		if (Input.GetButtonUp("Cancel")) {
			if(!ready) { return; }
			if(Input.GetAxis("Cancel") < 0) { return; }
			if(StatusGlobals.Instance.GetPaused()) { return; }
			StatusGlobals.Instance.menu = true;
			if (action) {
				CreateSubMenu("CleaPauseSubMenu", "CleaPauseSubMenu");
			} else {
				CreateSubMenu("CleaPauseSubMenu", "CleaNarrativePauseSubMenu");
			}
		}
	}

	// The player is caught (Chaser.OnEventKO)
	public void Lose() {
		// Skips opening when the game already reports itself paused.
		if(StatusGlobals.Instance.GetPaused()) { return; }
		StatusGlobals.Instance.menu = true;
		CreateSubMenu("LoseSubMenu");
	}

	/// <summary>
	/// Clears the menu flag that was set when the pause or lose menu opened.
	/// </summary>
	protected override void CloseMenu() {
		base.CloseMenu();

		StatusGlobals.Instance.menu = false;
	}
}
