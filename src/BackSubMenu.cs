/*
 * Base for sub menus with a BackButton child: Awake finds it, Start makes it the first selected
 * object, and its click calls Back only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackSubMenu : SubMenu {
  protected Button backButton;

  override protected void Awake() {
    base.Awake();

    backButton = transform.Find("BackButton").GetComponent<Button>();
  } // Awake ()

  override protected void Start() {
    base.Start();

    SetFirstObject(backButton.gameObject);
  } // Start ()

  virtual protected void OnEnable() {
    backButton.onClick.AddListener(Back);
  } // OnEnable ()

  virtual protected void OnDisable() {
    backButton.onClick.RemoveListener(Back);
  } // OnDisable ()
} // BackSubMenu
