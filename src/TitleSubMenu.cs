/*
 * Title screen: the logo pans up, the instruction pans down, and any key switches to MainSubMenu
 * unless Cancel is held, so Cancel alone never advances.
 */
using UnityEngine;

/**
 * Custom title sub menu.
 */
public class TitleSubMenu : SubMenu {
  override protected void Start() {
    base.Start();

    AddPanAnimator(transform.Find("Logo").GetComponent<PanAnimator>(), Directions.UP);
    AddPanAnimator(transform.Find("Instruction").GetComponent<PanAnimator>(), Directions.DOWN);
  } // Start ()

  override protected void Update() {
    base.Update();

    if (Input.GetButton("Cancel")) {
      return;
    }

    if (Input.anyKey) {
      SwitchSubMenu("MainSubMenu");
    }
  } // Update ()
} // TitleSubMenu
