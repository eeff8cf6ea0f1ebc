/*
 * Main menu: Codex, Options and Credits open their sub menus, Quit closes the application, and
 * TitleSubMenu is the back target. The Codex button is selected first.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSubMenu : SubMenu {
  // Buttons.
  private Button quitButton;

  override protected void Awake() {
    base.Awake();

    backSubMenu = "TitleSubMenu";

    AddSubMenuButton("Panel/CodexButton", "CodexSubMenu");
    AddSubMenuButton("Panel/OptionsButton", "OptionsSubMenu");
    AddSubMenuButton("Panel/CreditsButton", "CreditsSubMenu");
    quitButton = transform.Find("Panel/QuitButton").GetComponent<Button>();
  } // Awake ()

  override protected void Start() {
    base.Start();

    AddPanAnimator(transform.Find("Panel").GetComponent<PanAnimator>(), Directions.UP);

    SetFirstObject(transform.Find("Panel/CodexButton").gameObject);
  } // Start ()

  /// <summary>
  /// Quit is hooked only while enabled; OnDisable removes the listener so repeated enables do not
  /// stack it.
  /// </summary>
  private void OnEnable() {
    quitButton.onClick.AddListener(Quit);
  } // OnEnable ()

  private void OnDisable() {
    quitButton.onClick.RemoveListener(Quit);
  } // OnDisable ()

  private void Quit() {
    Application.Quit();
  } // Quit ()
} // MainSubMenu
