/*
 * On Yes, marks all codex entries read and then goes back to the codex submenu.
 */
using UnityEngine;

public class ConfirmCodexAllReadSubMenu : ConfirmSubMenu {
	protected override void Awake() {
		base.Awake();

		backSubMenu = "CodexSubMenu";
	}

	protected override void ClickYesButton() {
		base.ClickYesButton();

		CodexManager.Instance.MarkAllAsRead();

		Back();
	}
}
