/*
 * On Yes, loads the scene that follows the active one in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConfirmSkipSubMenu : ConfirmSubMenu {
	protected override void ClickYesButton() {
		base.ClickYesButton();

		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}
}
