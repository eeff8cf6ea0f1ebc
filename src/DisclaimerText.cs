/*
 * Drives the disclaimer text. Once the Labeller sets the label, the FadeTextMesh types it in with
 * the "type" sound and a 0.04 delay, and its completion is raised again as this component's own
 * event.
 */
using UnityEngine;

public class DisclaimerText : MonoBehaviour {
  public delegate void EventShowComplete();
  public event EventShowComplete OnEventShowComplete;

  private FadeTextMesh fadeTextMesh;

  private Labeller labeller;

  private void Awake() {
    fadeTextMesh = gameObject.GetComponent<FadeTextMesh>();
    fadeTextMesh.SetTypeSfx("type");
    fadeTextMesh.SetDelay(0.04f);
    fadeTextMesh.OnEventShowComplete += HandleEventShowComplete;

    labeller = gameObject.GetComponent<Labeller>();
    labeller.OnEventLabelSet += HandleEventLabelSet;
  } // Awake ()

  /// <summary>
  /// The null check lets completion pass harmlessly when nobody listens.
  /// </summary>
  private void HandleEventShowComplete() {
    if (OnEventShowComplete != null) {
      OnEventShowComplete();
    }
  } // HandleEventShowComplete ()

  private void OnDestroy() {
    if (labeller != null) {
      labeller.OnEventLabelSet -= HandleEventLabelSet;
    }
  } // OnDestroy ()

  private void HandleEventLabelSet() {
    fadeTextMesh.FadeInText();
  } // HandleEventLabelSet ()

  public void ForceShow() {
    fadeTextMesh.ForceShow();
  } // ForceShow ()
} // DisclaimerText
