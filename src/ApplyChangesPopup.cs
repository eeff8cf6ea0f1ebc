/*
 * Yes/no popup that reports the player's choice through two events and then deactivates itself.
 * Awake finds both buttons under a Buttons child, and Start makes No the default selection.
 * OnEnable clears the current selection and attaches the click listeners, and OnDisable removes
 * them, so re-enabling never stacks duplicate handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ApplyChangesPopup : FirstObject {
	public delegate void EventNo();
	public event EventNo OnEventNo;
	public delegate void EventYes();
	public event EventYes OnEventYes;

	private Button noButton;
	private Button yesButton;

	protected override void Awake() {
		base.Awake();

		noButton = transform.Find("Buttons/NoButton").GetComponent<Button>();
		yesButton = transform.Find("Buttons/YesButton").GetComponent<Button>();
	}

	private void Start() {
		SetFirstObject(noButton.gameObject);
	}

	private void OnEnable() {
		EventSystem.current.SetSelectedGameObject(null);
		FindFirstElement();

		noButton.onClick.AddListener(ClickNoButton);
		yesButton.onClick.AddListener(ClickYesButton);
	}

	private void OnDisable() {
		noButton.onClick.RemoveListener(ClickNoButton);
		yesButton.onClick.RemoveListener(ClickYesButton);
	}

	private void ClickNoButton() {
		if(OnEventNo != null) {
			OnEventNo();
		}

		// Subscribers run before deactivation, and deactivation runs OnDisable, which unhooks both
		// listeners.
		gameObject.SetActive(false);
	}

	private void ClickYesButton() {
		if(OnEventYes != null) {
			OnEventYes();
		}

		gameObject.SetActive(false);
	}
}
