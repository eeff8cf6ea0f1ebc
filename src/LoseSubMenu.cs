/*
 * Lose screen: Exit opens the exit confirmation sub menu and Restart reloads the active scene by
 * name. The panel pans down, and Restart is selected first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoseSubMenu : SubMenu {
  // Buttons.
  private Button restartButton;

  override protected void Awake() {
    base.Awake();

    AddSubMenuButton("Buttons/ExitButton", "ConfirmExitSubMenu");

    restartButton = transform.Find("Buttons/RestartButton").GetComponent<Button>();
    restartButton.onClick.AddListener(Restart);
  } // Awake ()

  override protected void Start() {
    base.Start();

    AddPanAnimator(GetComponent<PanAnimator>(), Directions.DOWN);
    SetFirstObject(restartButton.gameObject);
  } // Start ()

  override protected void OnDestroy() {
    base.OnDestroy();

    // The null check covers a destroy where Awake never assigned the button.
    if (restartButton != null) {
      restartButton.onClick.RemoveListener(Restart);
    }
  } // OnDestroy ()

  private void Restart() {
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
  } // Restart ()
} // LoseSubMenu
