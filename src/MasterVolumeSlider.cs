/*
 * Binds a slider to the masterVolume config value and applies it to AudioListener.volume both at
 * setup and on every change.
 */
using UnityEngine;

public class MasterVolumeSlider : MenuSlider {
	protected override void SetUp() {
		base.SetUp();

		slider.value = ConfigGlobals.Instance.GetConfig("masterVolume").f;
		AudioListener.volume = slider.value;
	}

	public override void UpdateSliderValue(float value) {
		ConfigGlobals.Instance.GetConfig("masterVolume").f = value;
		AudioListener.volume = value;
	}
}
