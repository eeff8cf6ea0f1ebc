/*
 * Opening disclaimer scene. The overlay fades out, the text types in, and when it finishes the
 * logo plays a sound and grows in. Once the overlay is idle, any key fades the overlay back in,
 * forces the text fully shown, and loads the next scene in build order when that fade ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Disclaimer : MonoBehaviour {
  private UIAnimator overlay;

  private DisclaimerText disclaimerText;
  private UIAnimator logo;
  private float logoTime = 0.3f;

  private void Awake() {
    disclaimerText = transform.Find("Text").GetComponent<DisclaimerText>();
    disclaimerText.OnEventShowComplete += ShowLogo;

    logo = transform.Find("Logo").GetComponent<UIAnimator>();
    logo.gameObject.SetActive(false);

    overlay = transform.Find("Overlay").GetComponent<UIAnimator>();
    overlay.FadeOut(3f);
  } // Awake ()

  private void ShowLogo() {
    Audio.Instance.PlaySFX("logo", "UI");
    logo.gameObject.SetActive(true);

    logo.AlphaTo(1f, logoTime);
    logo.ScaleTo(1f, 1f, logoTime);
  } // ShowLogo ()

  private void OnDestroy() {
    disclaimerText.OnEventShowComplete -= ShowLogo;
    overlay.OnEventEndAnimation -= NextScene;
  } // OnDestroy ()

  private void NextScene() {
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
  } // NextScene ()

  /// <summary>
  /// Input is ignored while the overlay animates, so the scene-change handler is subscribed once
  /// per fade.
  /// </summary>
  private void Update() {
    if (overlay.GetAnimating()) {
      return;
    }

    if (Input.anyKey) {
      overlay.OnEventEndAnimation += NextScene;
      overlay.FadeIn(3f, true);
      disclaimerText.ForceShow();
    }
  } // Update ()
} // Disclaimer
