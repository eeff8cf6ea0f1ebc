/*
 * Loads and stores the musicVolume config value through the slider. Unlike the master slider, it
 * changes no audio directly.
 */
using UnityEngine;

public class MusicVolumeSlider : MenuSlider {
	protected override void SetUp() {
		base.SetUp();

		slider.value = ConfigGlobals.Instance.GetConfig("musicVolume").f;
	}

	public override void UpdateSliderValue(float value) {
		ConfigGlobals.Instance.GetConfig("musicVolume").f = value;
	}
}
