using UnityEngine;

// The pause sub menu of a narrative (prefab CleaPauseSubMenu): Resume, Options, Skip (asks ConfirmSkipSubMenu).
public class CleaNarrativePauseSubMenu : CleaPauseSubMenu {
  override protected void AddButtons() {
    AddSubMenuButton("Buttons/OptionsButton", "OptionsSubMenu", "OPTIONS");
    AddSubMenuButton("Buttons/SkipButton", "ConfirmSkipSubMenu", "SKIP");
    ShowButton("Buttons/CodexButton", false);
    ShowButton("Buttons/ExitButton", false);
  } // AddButtons ()
} // CleaNarrativePauseSubMenu
