using UnityEngine;
using UnityEngine.UI;

// The game's pause sub menu (prefab CleaPauseSubMenu): Resume, Options, Codex, Exit.
public class CleaPauseSubMenu : SubMenu {
  // Buttons.
  protected Button resumeButton;

  override protected void Awake() {
    base.Awake();

    resumeButton = transform.Find("Buttons/ResumeButton").GetComponent<Button>();
    resumeButton.onClick.AddListener(Hide);
    SetButtonText("Buttons/ResumeButton", "RESUME");

    AddButtons();
  } // Awake ()

  protected virtual void AddButtons() {
    AddSubMenuButton("Buttons/OptionsButton", "OptionsSubMenu", "OPTIONS");
    AddSubMenuButton("Buttons/CodexButton", "CodexSubMenu", "CODEX");
    AddSubMenuButton("Buttons/ExitButton", "ConfirmExitSubMenu", "EXIT");
    ShowButton("Buttons/SkipButton", false);
  } // AddButtons ()

  protected void ShowButton(string directory, bool value) {
    Transform button = transform.Find(directory);
    if (button != null) {
      button.gameObject.SetActive(value);
    }
  } // ShowButton ()

  override protected void Start() {
    base.Start();

    if (GetComponent<PanAnimator>() != null) {
      AddPanAnimator(GetComponent<PanAnimator>(), Directions.DOWN);
    }
    SetFirstObject(resumeButton.gameObject);
  } // Start ()

  override protected void OnDestroy() {
    base.OnDestroy();

    if (resumeButton != null) {
      resumeButton.onClick.RemoveListener(Hide);
    }
  } // OnDestroy ()
} // CleaPauseSubMenu
