/*
 * Reveals a string in a TextMeshProUGUI one character at a time and raises OnShowComplete when all
 * of it is shown. The delay per character comes from the type-speed config, and a speed of exactly
 * 1 shows the text at once. Releasing Fire1 during the reveal while unpaused skips to the full
 * text once more than 5 characters are visible.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TypeText : MonoBehaviour {
	TextMeshProUGUI text;

	string[] textToShow;

	bool animating;
	bool forceShow;

	int minChars = 5;

	float speedAdjust = 0.25f;

	public delegate void EventShowComplete();
	public event EventShowComplete OnShowComplete;

	void Awake() {
		text = gameObject.GetComponent<TextMeshProUGUI>();
	}

	void LateUpdate() {
		if (Input.GetButtonUp("Fire1") && !StatusGlobals.Instance.GetPaused() && animating && text.text.Length > minChars) {
			ForceShowText();
		}
	}

	void ForceShowText() {
		animating = false;
		text.text = textToShow[0].Substring(0, textToShow[0].Length);
		if (OnShowComplete != null) OnShowComplete();
		StopAllCoroutines();
	}

	public void SetForceShow(bool value) {
		forceShow = value;
	}

	public string GetText() {
		return text.text;
	}

	public void SetText(string value, bool allowDuplicates = false) {
		string[] newText = new string[1] { value };
		// Text equal to what is already set is ignored unless allowDuplicates is true.
		if (textToShow != null && newText[0] == textToShow[0] && !allowDuplicates) return;
		StopAllCoroutines();
		textToShow = newText;
		if (ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f == 1) {
			text.text = textToShow[0].Substring(0, textToShow[0].Length);
			if (OnShowComplete != null) OnShowComplete();
			return;
		}
		if (gameObject.activeInHierarchy) {
			StartCoroutine(AnimateText());
		}
	}

	IEnumerator AnimateText() {
		text.text = string.Empty;
		animating = true;
		// Runs up to Length inclusive so the last pass shows the whole string.
		for (int i = 0; i < textToShow[0].Length + 1; i++) {
			if (!forceShow) {
				while (StatusGlobals.Instance.GetPaused()) {
					yield return null;
				}
			}
			text.text = textToShow[0].Substring(0, i);
			// The delay is (1 - speed) * 0.25 seconds, so the default 0.9 gives 0.025 s per
			// character.
			yield return new WaitForSeconds((1f - ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f) * speedAdjust);
		}
		if (OnShowComplete != null) OnShowComplete();
		animating = false;
	}

	public bool GetAnimating() {
		return animating;
	}
}
