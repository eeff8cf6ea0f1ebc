/*
 * Opens submenu prefabs from directory onto the scene's Canvas and keeps only the newest one
 * active. CreateSubMenu ensures a fading overlay exists and instantiates the prefab. It can also
 * attach a component named by script, then wires the submenu's switch, close and back events into
 * this class. Earlier submenus are hidden before the new one is recorded. Back reopens the
 * submenu's own backSubMenu if it is set, otherwise this menu's default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour {
	private GameObject overlay;

	public string directory = string.Empty;

	public string openSfx = string.Empty;
	public string backSfx = string.Empty;

	public string backSubMenu = string.Empty;
	public string backSubMenuScript = string.Empty;

	protected SubMenu subMenu;
	protected List<SubMenu> subMenus;

	private Transform canvas;

	protected virtual void Awake() {
		subMenus = new List<SubMenu>();

		canvas = FindObjectOfType<Canvas>().transform;
	}

	protected void CreateSubMenu(string prefab, string script = "") {
		CheckOverlay();

		// The overlay is made even for an empty name, so a Back with no target hides the submenu
		// but keeps the overlay.
		if(prefab == string.Empty) { return; }

		Audio.Instance.PlaySFX(openSfx);

		GameObject newSubMenu = UIUtilities.CreatePrefab(directory + "/" + prefab, canvas);
		// Type.GetType returns null for an unknown name, so such a script is skipped instead of
		// failing.
		if(!string.IsNullOrEmpty(script) && Type.GetType(script) != null) {
			newSubMenu.AddComponent(Type.GetType(script));
		}

		subMenu = newSubMenu.GetComponent<SubMenu>();
		subMenu.OnEventSwitchSubMenu += CreateSubMenu;
		subMenu.OnEventCloseMenu += CloseMenu;
		subMenu.OnEventBack += Back;
		subMenu.backSfx = backSfx;
		subMenu.Show();

		// The clear runs after Show, so the old submenu hides while the new one opens. The new one
		// is added only afterwards, so it is not hidden itself.
		ClearSubMenus();
		subMenus.Add(subMenu);
	}

	private void CheckOverlay() {
		if (overlay != null) { return; }
		overlay = UIUtilities.CreatePrefab(directory + "/Overlay", canvas);

		if (overlay.GetComponent<Fader>() == null) {
			overlay.AddComponent<Fader>();
		}

		Fader fader = overlay.GetComponent<Fader>();
		fader.autoFade = false;
		fader.FadeIn(0.5f, true);
	}

	private void Back() {
		ClearSubMenus();

		// Reads the most recently created submenu, which the clear above has already started
		// hiding.
		if (!String.IsNullOrEmpty(subMenu.backSubMenu)) {
			CreateSubMenu(subMenu.backSubMenu, subMenu.backSubMenuScript);
		} else {
			CreateSubMenu(backSubMenu, backSubMenuScript);
		}
	}

	protected virtual void CloseMenu() {
		Destroy(overlay);
		overlay = null;

		ClearSubMenus();
	}

	private void ClearSubMenus() {
		foreach (SubMenu prevSubMenu in subMenus) {
			prevSubMenu.OnEventSwitchSubMenu -= CreateSubMenu;
			prevSubMenu.OnEventCloseMenu -= CloseMenu;
			prevSubMenu.OnEventBack -= Back;

			prevSubMenu.Hide();
		}
		subMenus = new List<SubMenu>();
	}

	private void OnDestroy() {
		ClearSubMenus();
	}
}
