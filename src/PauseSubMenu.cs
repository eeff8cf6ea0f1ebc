/*
 * Pause menu: Resume calls Hide on this sub menu, and Options, Codex and Exit open their sub
 * menus. The panel pans down, and Resume is selected first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseSubMenu : SubMenu {
  // Buttons.
  private Button resumeButton;

  override protected void Awake() {
    base.Awake();

    resumeButton = transform.Find("Buttons/ResumeButton").GetComponent<Button>();
    resumeButton.onClick.AddListener(Hide);

    AddSubMenuButton("Buttons/OptionsButton", "OptionsSubMenu");
    AddSubMenuButton("Buttons/CodexButton", "CodexSubMenu");
    AddSubMenuButton("Buttons/ExitButton", "ConfirmExitSubMenu");
  } // Awake ()

  override protected void Start() {
    base.Start();

    AddPanAnimator(GetComponent<PanAnimator>(), Directions.DOWN);
    SetFirstObject(resumeButton.gameObject);
  } // Start ()
} // PauseSubMenu
