/*
 * Slider bound to the voiceVolume config: SetUp loads it into the slider, and each update writes
 * the value back.
 */
using UnityEngine;

public class VoiceVolumeSlider : MenuSlider {
  override protected void SetUp() {
    base.SetUp();

    slider.value = ConfigGlobals.Instance.GetConfig("voiceVolume").f;
  } // SetUp ()

  public override void UpdateSliderValue(float value) {
    ConfigGlobals.Instance.GetConfig("voiceVolume").f = value;
  } // UpdateSliderValue ()
} // VoiceVolumeSlider
