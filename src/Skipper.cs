/*
 * Hold-to-skip control. Holding Cancel counts frames, shows the bar after a buffer, and raises
 * OnEventSkipped once when the bar is full; releasing Cancel resets the count.
 */
using UnityEngine;

public class Skipper : MonoBehaviour {
  public delegate void EventSkipped();
  public event EventSkipped OnEventSkipped;

  private CanvasGroup canvasGroup;
  private Bar bar;
  private int skipCount;
  private bool skipped;
  private int skipBuffer = 50;
  private int skipMax = 150;

  private void Awake() {
    if (GetComponent<CanvasGroup>() == null) {
      gameObject.AddComponent<CanvasGroup>();
    }
    canvasGroup = GetComponent<CanvasGroup>();

    bar = transform.Find("Bar").GetComponent<Bar>();
  } // Awake ()

  private void Update() {
    if (skipped) {
      return;
    }

    if (Input.GetButton("Cancel") && skipCount > skipBuffer) {
      canvasGroup.alpha = 1f;
    } else {
      canvasGroup.alpha = 0f;
    }

    if (Input.GetButton("Cancel")) {
      skipCount++;

      // Measures progress past the 50-frame buffer against 150: a count of 125 gives 0.5, and 200
      // reaches 1 and skips. Below the buffer the value is negative and the group stays hidden.
      float percentage = (float)(skipCount - skipBuffer) / (float)skipMax;
      bar.SetPercentage(percentage);
      if (percentage >= 1f) {
        percentage = 1f;
        skipped = true;

        if (OnEventSkipped != null) {
          OnEventSkipped();
        }
      }
    } else {
      skipCount = 0;
    }
  } // Update ()
} // Skipper
