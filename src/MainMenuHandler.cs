using UnityEngine;

public class MainMenuHandler : Menu {
	private void Start() {
		CreateSubMenu("TitleSubMenu");
	}
}
