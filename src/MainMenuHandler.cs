/*
 * Sets backSubMenu after the base Awake runs, then opens the title submenu on Start.
 */
using UnityEngine;

public class MainMenuHandler : Menu {
	protected override void Awake() {
		base.Awake();

		backSubMenu = "MainSubMenu";
	}

	private void Start() {
		CreateSubMenu("TitleSubMenu");
	}
}
