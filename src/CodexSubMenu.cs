/*
 * Codex browser. One CategoryDataPanel at a time shows a category. Its events can replace it with
 * a panel for another category, pass an entry to the shared EntryPanel, or switch to the all-read
 * confirmation sub menu. Sprites are loaded once here and handed to the EntryPanel. Panel handlers
 * are detached before a panel is hidden and again on destroy, so a dropped panel cannot call back.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class CodexSubMenu : BackSubMenu {
  private Transform categoryDataPanelHolder;
  private EntryPanel entryPanel;

  private List<CategoryData> categoryDataList;
  private CategoryDataPanel categoryDataPanel;

  private SpriteComponent spriteComponent;

  override protected void Awake() {
    base.Awake();

    // Loaded once in Awake; the EntryPanel is given this same component below.
    spriteComponent = gameObject.AddComponent<SpriteComponent>();
    spriteComponent.LoadSprites(CodexManager.Instance.spritesheetDirectory);

    categoryDataPanelHolder = transform.Find("CategoryDataPanelHolder");
    entryPanel = transform.Find("EntryPanel").GetComponent<EntryPanel>();
    entryPanel.spriteComponent = spriteComponent;

    SetCategoryData(CodexGlobals.rootCategoryData);
  } // Awake ()

  override protected void Start() {
    base.Start();

    AddPanAnimator(categoryDataPanelHolder.GetComponent<PanAnimator>(), Directions.RIGHT);
    AddPanAnimator(transform.Find("EntryPanel").GetComponent<PanAnimator>(), Directions.LEFT);
    AddPanAnimator(transform.Find("BackButton").GetComponent<PanAnimator>(), Directions.UP);
  } // Start ()

  /// <summary>
  /// Replaces the current panel. The old one is unhooked and hidden, then a fresh prefab is made
  /// under the holder, hooked up and filled, so nested categories arrive back here through its
  /// event.
  /// </summary>
  private void SetCategoryData(CategoryData categoryData) {
    if (categoryDataPanel != null) {
      categoryDataPanel.OnEventSetCategoryData -= SetCategoryData;
      categoryDataPanel.OnEventSetEntryData -= SetEntryData;
      categoryDataPanel.OnEventAllRead -= HandleEventAllRead;
      categoryDataPanel.Hide(false, true);
    }

    categoryDataPanel = UIUtilities.CreatePrefab("InvertMouseSystem/Menu/Demos/MenuFull/Resources/Prefabs/CategoryDataPanel", categoryDataPanelHolder).GetComponent<CategoryDataPanel>();
    categoryDataPanel.OnEventSetCategoryData += SetCategoryData;
    categoryDataPanel.OnEventSetEntryData += SetEntryData;
    categoryDataPanel.OnEventAllRead += HandleEventAllRead;

    categoryDataPanel.SetCategoryData(categoryData);
  } // SetCategoryData ()

  private void SetEntryData(EntryData entryData) {
    entryPanel.SetEntryData(entryData);
  } // SetEntryData ()

  private void HandleEventAllRead() {
    SwitchSubMenu("ConfirmCodexAllReadSubMenu");
  } // HandleEventAllRead ()

  /// <summary>
  /// Keeps an existing selection; otherwise asks the category panel, and falls back to the back
  /// button when the panel offers nothing.
  /// </summary>
  override protected void FindFirstElement() {
    if (eventSystem.currentSelectedGameObject != null) {
      base.FindFirstElement();
      return;
    }

    if (categoryDataPanel != null) {
      firstObject = categoryDataPanel.DetermineFirstObject();
    }

    if (firstObject == null) {
      firstObject = backButton.gameObject;
    }

    base.FindFirstElement();
  } // FindFirstElement ()

  override protected void OnDestroy() {
    base.OnDestroy();

    if (categoryDataPanel != null) {
      categoryDataPanel.OnEventSetCategoryData -= SetCategoryData;
      categoryDataPanel.OnEventSetEntryData -= SetEntryData;
      categoryDataPanel.OnEventAllRead -= HandleEventAllRead;
    }
  } // OnDestroy ()
} // CodexSubMenu
