/*
 * HighlightPanel whose text lives under Bg/Text; SetText hands the string to that FadeTextMesh.
 */
using UnityEngine;

public class TextHighlightPanel : HighlightPanel {
  private FadeTextMesh fadeTextMesh;

  override protected void Awake() {
    base.Awake();

    fadeTextMesh = transform.Find("Bg/Text").GetComponent<FadeTextMesh>();
  } // Awake ()

  public void SetText(string value) {
    fadeTextMesh.SetText(value);
  } // SetText ()
} // TextHighlightPanel
