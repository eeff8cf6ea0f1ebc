/*
 * Keeps a background Image covering its parent without distortion. It uses an AspectRatioFitter in
 * envelope mode and refreshes it whenever the screen's width-to-height ratio changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fitter : MonoBehaviour {
	Image bgImage;
	AspectRatioFitter fitter;

	float screenAspectRatio = 0;

	void Awake() {
		bgImage = GetComponent<Image>();
		fitter = gameObject.AddComponent<AspectRatioFitter>();
		fitter.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
	}

	void Update() {
		if (!Mathf.Approximately(screenAspectRatio, GetCurrentRatio())) {
			screenAspectRatio = GetCurrentRatio();
			ScaleBgToFit();
		}
	}

	static float GetCurrentRatio() {
		return (float)Screen.width / (float)Screen.height;
	}

	void ScaleBgToFit() {
		if (bgImage.sprite != null) {
			// The ratio comes from the sprite, not the screen. A 1920x1080 sprite gives 1.78, so
			// the image overflows its parent on one axis instead of stretching.
			fitter.aspectRatio = bgImage.sprite.textureRect.width / bgImage.sprite.textureRect.height;
		}
	}
}
