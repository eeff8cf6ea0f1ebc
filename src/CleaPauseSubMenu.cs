using UnityEngine;

// The game's pause sub menu (prefab CleaPauseSubMenu): Resume, Options, Codex, Exit.
public class CleaPauseSubMenu : PauseSubMenu {
  override protected void Awake() {
    base.Awake();

    transform.Find("Buttons/SkipButton").gameObject.SetActive(false);
  } // Awake ()
} // CleaPauseSubMenu
