/*
 * Slider bound to the sfxVolume config: SetUp loads it into the slider, and each update writes the
 * value back.
 */
using UnityEngine;

public class SfxVolumeSlider : MenuSlider {
  override protected void SetUp() {
    base.SetUp();

    slider.value = ConfigGlobals.Instance.GetConfig("sfxVolume").f;
  } // SetUp ()

  public override void UpdateSliderValue(float value) {
    ConfigGlobals.Instance.GetConfig("sfxVolume").f = value;
  } // UpdateSliderValue ()
} // SfxVolumeSlider
