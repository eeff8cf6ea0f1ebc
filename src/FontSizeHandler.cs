/*
 * Sets the font size of the first Text or TextMeshProUGUI on this object or beneath it, then
 * removes itself. The size lies between a per-language smallest and largest, chosen by screen
 * height. Awake finds the text and defaults both percentages to 1, and SetPercentages called right
 * after AddComponent overrides them. Update retries each frame until FontSizeManager has both
 * sizes for the current language.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FontSizeHandler : MonoBehaviour {
	Text text;
	TextMeshProUGUI textMeshPro;

	float smallestPercentage;
	float largestPercentage;

	void Awake() {
		TraverseHierarchy(transform);
		SetPercentages(1, 1);
	}

	/// <summary>
	/// Depth-first search that stops at the first object carrying either text component. If an
	/// object has both, both fields are set.
	/// </summary>
	void TraverseHierarchy(Transform transformValue) {
		if (transformValue.GetComponent<Text>() != null) {
			text = transformValue.GetComponent<Text>();
		}
		if (transformValue.GetComponent<TextMeshProUGUI>() != null) {
			textMeshPro = transformValue.GetComponent<TextMeshProUGUI>();
		}
		if (text != null || textMeshPro != null) return;
		foreach (Transform child in transformValue) {
			if (child.GetComponent<Text>() != null) {
				text = child.GetComponent<Text>();
			}
			if (child.GetComponent<TextMeshProUGUI>() != null) {
				textMeshPro = child.GetComponent<TextMeshProUGUI>();
			}
			if (text != null || textMeshPro != null) return;
			TraverseHierarchy(child);
		}
	}

	void Update() {
		PerformSetPercentages();
	}

	public void SetPercentages(float smallestPercentageValue, float largestPercentageValue) {
		smallestPercentage = smallestPercentageValue;
		largestPercentage = largestPercentageValue;
	}

	void PerformSetPercentages() {
		if (LocalizationManager.Instance.GetLanguage() == null) return;
		if (!FontSizeManager.Instance.dictLanguagesSmallest.ContainsKey(LocalizationManager.Instance.GetLanguage())) return;
		if (!FontSizeManager.Instance.dictLanguagesLargest.ContainsKey(LocalizationManager.Instance.GetLanguage())) return;
		float minNumber = FontSizeManager.Instance.dictLanguagesSmallest[LocalizationManager.Instance.GetLanguage()] * smallestPercentage;
		float maxNumber = FontSizeManager.Instance.dictLanguagesLargest[LocalizationManager.Instance.GetLanguage()] * largestPercentage;
		float minResolution = 0;
		float maxResolution = 1080;
		// Height maps linearly from 0..1080 onto min..max. With English 5 and 100 and both
		// percentages 1, a 720-pixel screen gives 5 + 95 * 0.667, rounded to 68. Taller screens go
		// past the max.
		float ratio = (Screen.height - minResolution) / (maxResolution - minResolution);
		int number = Mathf.RoundToInt(minNumber + (maxNumber - minNumber) * ratio);
		if (text != null) {
			text.fontSize = number;
		}
		if (textMeshPro != null) {
			textMeshPro.fontSize = number;
		}
		Destroy(GetComponent<FontSizeHandler>());
	}
}
