/*
 * Back-button sub menu that registers its own PanAnimator to pan upward.
 */
using UnityEngine;

public class CreditsSubMenu : BackSubMenu {
  override protected void Start() {
    base.Start();

    AddPanAnimator(gameObject.GetComponent<PanAnimator>(), Directions.UP);
  } // Start ()
} // CreditsSubMenu
