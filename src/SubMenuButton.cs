/*
 * Turns a Button click into an OnSwitchSubMenu event carrying a target name and an optional
 * component script name. The target and script are set by SubMenu.AddSubMenuButton. The click
 * listener is attached in Start and removed in OnDestroy. Without a Button component, the event
 * can only be raised by calling SwitchSubMenu directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMenuButton : MonoBehaviour {
	public delegate void EventSwitchSubMenu(string value, string script);
	public event EventSwitchSubMenu OnSwitchSubMenu;

	private Button button;

	private string target;
	private string script = string.Empty;

	protected virtual void Start() {
		button = gameObject.GetComponent<Button>();
		if(button != null) {
			button.onClick.AddListener(SwitchSubMenu);
		}
	}

	private void OnDestroy() {
		if (button != null) {
			button.onClick.RemoveListener(SwitchSubMenu);
		}
	}

	public void SetTarget(string value) {
		target = value;
	}

	public void SetScript(string value) {
		script = value;
	}

	public void SwitchSubMenu() {
		if(OnSwitchSubMenu != null) {
			OnSwitchSubMenu(target, script);
		}
	}
}
