/*
 * On Yes, loads the scene named Menu, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConfirmExitSubMenu : ConfirmSubMenu {
	protected override void ClickYesButton() {
		base.ClickYesButton();

		SceneManager.LoadScene("Menu");
	}
}
