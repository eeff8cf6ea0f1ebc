/*
 * Base for one screen of a menu. Buttons added with AddSubMenuButton forward a target and script
 * through OnEventSwitchSubMenu. Releasing Cancel raises OnEventBack after a back sound, and
 * CallEventCloseMenu raises OnEventCloseMenu. Subclasses register PanAnimators, which Show slides
 * in and Hide slides out before the object destroys itself. With none registered, Hide destroys it
 * at once. Menu subscribes to the three events and calls Show and Hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubMenu : FirstObject {
	public delegate void EventBack();
	public event EventBack OnEventBack;

	public delegate void EventCloseMenu();
	public event EventCloseMenu OnEventCloseMenu;

	public delegate void EventSwitchSubMenu(string value, string script);
	public event EventSwitchSubMenu OnEventSwitchSubMenu;

	public string backSubMenu = string.Empty;
	public string backSubMenuScript = string.Empty;

	public string backSfx = string.Empty;

	private List<SubMenuButton> subMenuButtons;
	private List<PanAnimator> panAnimators;

	protected float time = 1;

	protected override void Awake() {
		base.Awake();

		subMenuButtons = new List<SubMenuButton>();
		panAnimators = new List<PanAnimator>();

		// The Heading child is optional.
		if(transform.Find("Heading") != null) {
			UIUtilities.AddFontSizeHandler(transform.Find("Heading").gameObject, 0, 2);
		}
	}

	// Use this for initialization
	protected virtual void Start() {}

	// Update is called once per frame
	protected override void Update () {
		base.Update();

		// Checked every frame while the submenu exists, so on a confirm screen Cancel acts like
		// its No button.
		if (Input.GetButtonUp("Cancel")) {
			Back();
		}
	}

	protected void CreatePanAnimator(string value, string direction) {
		Transform target = transform.Find(value);
		if(target == null) { return; }
		// Reuses an existing PanAnimator on the child rather than adding a second one, and a
		// missing child is skipped silently.
		if (target.GetComponent<PanAnimator>() == null) {
			target.gameObject.AddComponent<PanAnimator>();
		}
		PanAnimator newAnimator = target.GetComponent<PanAnimator>();
		newAnimator.SetUp(direction, 100, true);

		panAnimators.Add(newAnimator);
	}

	protected void AddPanAnimator(PanAnimator value, string direction) {
		panAnimators.Add(value);
		value.SetUp(direction, 100, true);
	}

	protected virtual void SwitchSubMenu(string target, string script = "") {
		if(OnEventSwitchSubMenu != null) {
			OnEventSwitchSubMenu(target, script);
		}
	}

	protected virtual void Back() {
		Audio.Instance.PlaySFX(backSfx);
		if (OnEventBack != null) {
			OnEventBack();
		}
	}

	protected void CallEventCloseMenu() {
		if(OnEventCloseMenu != null) {
			OnEventCloseMenu();
		}
	}

	protected void AddSubMenuButton(string directory, string target, string label = "", string script = "") {
		// directory must name an existing child, or the lookup throws.
		if(transform.Find(directory).GetComponent<SubMenuButton>() == null) {
			transform.Find(directory).gameObject.AddComponent<SubMenuButton>();
		}
		SubMenuButton subMenuButton = transform.Find(directory).GetComponent<SubMenuButton>();

		subMenuButton.SetTarget(target);
		subMenuButton.SetScript(script);
		// Clicks go through SwitchSubMenu, so subclasses that override it can intercept button
		// targets.
		subMenuButton.OnSwitchSubMenu += SwitchSubMenu;
		subMenuButtons.Add(subMenuButton);

		SetButtonText(directory, label);
	}

	protected void SetButtonText(string directory, string label = "") {
		GameObject go = transform.Find(directory).gameObject;
		if (go.GetComponent<TextButton>() == null) {
			go.AddComponent<TextButton>();
		}
		go.GetComponent<TextButton>().SetText(label);
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		// Destroying a submenu that still has listeners closes the whole menu. Menu's
		// ClearSubMenus unsubscribes before calling Hide, so the normal switch path never triggers
		// this.
		if (OnEventCloseMenu != null) {
			OnEventCloseMenu();
		}

		foreach (SubMenuButton subMenuButton in subMenuButtons) {
			subMenuButton.OnSwitchSubMenu -= SwitchSubMenu;
		}
	}

	public virtual void Show() {
		foreach (PanAnimator panAnimator in panAnimators) {
			panAnimator.Show(false);
		}
	}

	public virtual void Hide() {
		if(panAnimators.Count == 0) {
			Destroy(gameObject);
			return;
		}

		// Destruction follows only the first animator's end event; the others are not awaited.
		panAnimators[0].OnEventEndAnimation += HandleEventEndAnimation;
		for (int i=0; i<panAnimators.Count; i++) {
			panAnimators[i].Hide(false, false);
		}
	}

	protected virtual void HandleEventEndAnimation() {
		Destroy(gameObject);
	}
}
