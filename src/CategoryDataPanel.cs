/*
 * Builds a scrolling list of codex buttons for one category and turns their clicks into
 * panel-level events. SetCategoryData spawns a button prefab for each child category and each
 * entry under Viewport/Content, then adds an all-read button for the root category or a back
 * button for any other. Clicking an entry marks it read, saves, refreshes every button and
 * disables only that entry's button. Category and back clicks raise OnEventSetCategoryData so a
 * listener can swap the category shown. DetermineFirstObject picks the initial selection, and
 * OnDestroy unhooks the handlers added while building.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class CategoryDataPanel : PanAnimator {
	public delegate void EventAllRead();
	public event EventAllRead OnEventAllRead;

	public delegate void EventSetCategoryData(CategoryData categoryData);
	public event EventSetCategoryData OnEventSetCategoryData;

	public delegate void EventSetEntryData(EntryData entryData = null);
	public event EventSetEntryData OnEventSetEntryData;

	private string directory = "DalveRexSystem/Menu/Demos/MenuFull/Resources/Prefabs";
	private Transform content;

	private List<CategoryButton> categoryButtons;
	private List<EntryButton> entryButtons;

	private CodexAllReadButton codexAllReadButton;
	private CodexBackButton codexBackButton;

	private CategoryData categoryData;

	public SpriteComponent spriteComponent;

	protected override void Awake() {
		base.Awake();

		content = transform.Find("Viewport/Content");

		SetUp(Directions.RIGHT, 100f, true);
	}

	/// <summary>
	/// Needs content from Awake, because every button is parented under it.
	/// </summary>
	public void SetCategoryData(CategoryData value) {
		categoryData = value;

		categoryButtons = new List<CategoryButton>();
		// The loop variable hides the field only inside the loop body, so the list expression and
		// the later checks read the field, which now holds value.
		foreach (CategoryData categoryData in categoryData.categoryDataList) {
			AddCategoryButton(categoryData);
		}

		entryButtons = new List<EntryButton>();
		// A null entry list simply leaves no entry buttons.
		if(categoryData.entryDataList != null) {
			foreach (EntryData entryData in categoryData.entryDataList) {
				AddEntryButton(entryData);
			}
		}

		// This is a reference comparison, so only the exact root object gets the all-read button.
		// Every other category gets a back button that carries itself, and the click handler
		// resolves it to its parent.
		if (categoryData == CodexGlobals.rootCategoryData) {
			AddCodexAllReadButton();
		} else {
			AddBackButton(categoryData);
		}
	}

	private void AddCategoryButton(CategoryData categoryData) {
		// Each button is a fresh CodexButton prefab instance, and its behaviour component is added
		// at runtime.
		CategoryButton categoryButton = AddCodexButton().AddComponent<CategoryButton>();
		categoryButton.SetCategoryData(categoryData);
		categoryButton.OnEventClick += HandleEventClickCategoryButton;
		categoryButtons.Add(categoryButton);
	}

	private void AddEntryButton(EntryData entryData) {
		EntryButton entryButton = AddCodexButton().AddComponent<EntryButton>();
		entryButton.SetEntryData(entryData);
		entryButton.OnEventClick += HandleEventClickEntryButton;
		entryButtons.Add(entryButton);
	}

	private void AddCodexAllReadButton() {
		codexAllReadButton = AddCodexGenericButton().AddComponent<CodexAllReadButton>();
		codexAllReadButton.OnEventClick += HandleEventClickCodexAllReadButton;
	}

	private void AddBackButton(CategoryData categoryData) {
		codexBackButton = AddCodexGenericButton().AddComponent<CodexBackButton>();
		codexBackButton.SetCategoryData(categoryData);
		codexBackButton.OnEventClick += HandleEventClickCodexBackButton;
	}

	private GameObject AddCodexButton() {
		return UIUtilities.CreatePrefab(directory + "/CodexButton", content);
	}

	private GameObject AddCodexGenericButton() {
		return UIUtilities.CreatePrefab(directory + "/CodexGenericButton", content);
	}

	private void HandleEventClickCodexBackButton(CategoryData value) {
		if(OnEventSetCategoryData == null) { return; }

		// A null parent is treated as the root, so a top-level category's back button returns to
		// the root list.
		if(value.parentCategoryData == null) {
			OnEventSetCategoryData(CodexGlobals.rootCategoryData);
		} else {
			OnEventSetCategoryData(value.parentCategoryData);
		}
	}

	private void HandleEventClickCategoryButton(CategoryData value) {
		if(OnEventSetCategoryData != null) {
			OnEventSetCategoryData(value);
		}
	}

	private void HandleEventClickEntryButton(EntryData value) {
		if(value == null) { return; }

		// Only the first click on an unread entry saves and refreshes; repeated clicks skip both.
		if (!value.read) {
			value.read = true;
			CodexManager.Instance.Save();

			Refresh();
		}

		// Disables the clicked entry's button and re-enables all others, so the chosen entry can't
		// be picked again. Buttons without a Button component are skipped.
		foreach (EntryButton entryButton in entryButtons) {
			if (entryButton == null || entryButton.GetComponent<UnityEngine.UI.Button>() == null) { continue; }
			entryButton.GetComponent<UnityEngine.UI.Button>().interactable = entryButton.GetEntryData() != value;
		}

		if (OnEventSetEntryData != null) {
			OnEventSetEntryData(value);
		}
	}

	private void HandleEventClickCodexAllReadButton() {
		if (OnEventAllRead != null) {
			OnEventAllRead();
		}
	}

	/// <summary>
	/// Needs SetCategoryData to have run, since the lists are created there. Entry buttons are
	/// checked only when no category buttons exist at all. For example, with two locked categories
	/// and three entries, the entries are never tried and the all-read or back button is returned.
	/// </summary>
	public GameObject DetermineFirstObject() {
		EventSystem.current.SetSelectedGameObject(null);
		if (categoryButtons.Count > 0) {
			return DetermineFirstObjectInButtonsList(categoryButtons.Cast<CodexButton>().ToList());
		} else if (entryButtons.Count > 0) {
			return DetermineFirstObjectInButtonsList(entryButtons.Cast<CodexButton>().ToList());
		}

		return null;
	}

	private GameObject DetermineFirstObjectInButtonsList(List<CodexButton> buttonsList) {
		if (buttonsList == null) { return null; }
		foreach (CodexButton button in buttonsList) {
			if (button.GetUnlocked() && button.GetComponent<UnityEngine.UI.Button>().interactable) {
				return button.gameObject;
			}
		}

		// Catch the Back and All Read buttons
		if (codexAllReadButton != null) {
			return codexAllReadButton.gameObject;
		} else if (codexBackButton != null) {
			return codexBackButton.gameObject;
		}

		return null;
	}

	private void Refresh() {
		foreach (CategoryButton categoryButton in categoryButtons) {
			categoryButton.Refresh();
		}
		foreach (EntryButton entryButton in entryButtons) {
			entryButton.Refresh();
		}
	}

	/// <summary>
	/// The null checks cover a panel destroyed before SetCategoryData ran.
	/// </summary>
	private void OnDestroy() {
		if (categoryButtons != null) {
			foreach (CategoryButton categoryButton in categoryButtons) {
				categoryButton.OnEventClick -= HandleEventClickCategoryButton;
			}
		}
		if (entryButtons != null) {
			foreach (EntryButton entryButton in entryButtons) {
				entryButton.OnEventClick -= HandleEventClickEntryButton;
			}
		}
		if (codexAllReadButton != null) {
			codexAllReadButton.OnEventClick -= HandleEventClickCodexAllReadButton;
		}
		if (codexBackButton != null) {
			codexBackButton.OnEventClick -= HandleEventClickCodexBackButton;
		}
	}
}
