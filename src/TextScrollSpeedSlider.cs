/*
 * Slider bound to the text speed config that asks for new sample text when its value actually
 * changes.
 */
using UnityEngine;

public class TextScrollSpeedSlider : MenuSlider {
  public delegate void EventCreateSampleText();
  public event EventCreateSampleText OnEventCreateSampleText;

  override protected void SetUp() {
    base.SetUp();

    slider.value = ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f;
  } // SetUp ()

  /// <summary>
  /// Ignores its argument and reads the slider instead. The event fires only if the stored value
  /// differed, e.g. 0.5 stored and 0.7 on the slider.
  /// </summary>
  public override void UpdateSliderValue(float value = 0f) {
    bool differentValue = false;
    if (ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f != slider.value) {
      differentValue = true;
    }

    ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f = slider.value;

    if (differentValue && OnEventCreateSampleText != null) {
      OnEventCreateSampleText();
    }
  } // UpdateSliderValue ()
} // TextScrollSpeedSlider
