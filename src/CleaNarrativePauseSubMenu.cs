using UnityEngine;

// The pause sub menu of a narrative (prefab CleaPauseSubMenu): Resume, Options, Skip (asks ConfirmSkipSubMenu).
public class CleaNarrativePauseSubMenu : PauseSubMenu {
  override protected void Awake() {
    base.Awake();

    AddSubMenuButton("Buttons/SkipButton", "ConfirmSkipSubMenu");
    transform.Find("Buttons/CodexButton").gameObject.SetActive(false);
    transform.Find("Buttons/ExitButton").gameObject.SetActive(false);
  } // Awake ()
} // CleaNarrativePauseSubMenu
