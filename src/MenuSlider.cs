/*
 * Base for sliders bound to a setting. Awake grabs the Slider and calls SetUp so subclasses can
 * load a stored value, and UpdateSliderValue receives each change while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSlider : MonoBehaviour {
	protected Slider slider;

	protected virtual void Awake() {
		slider = gameObject.GetComponent<Slider>();

		// SetUp runs before OnEnable attaches the listener, so values loaded there don't trigger
		// UpdateSliderValue.
		SetUp();
	}

	private void OnEnable() {
		slider.onValueChanged.AddListener(UpdateSliderValue);
	}

	private void OnDisable() {
		slider.onValueChanged.RemoveListener(UpdateSliderValue);
	}

	public virtual void UpdateSliderValue(float value = 0) {
	}

	public Slider GetSlider() {
		return slider;
	}

	protected virtual void SetUp() {}
}
