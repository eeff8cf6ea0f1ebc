/*
 * Options screen for volumes, text speed and controller display. A snapshot of the config values
 * is stored on each Show and after each Apply. Back compares the sliders to it and either leaves
 * at once or opens the apply-changes popup; Yes saves and No writes the snapshot back, and both
 * then leave. While the popup is up, every other control is disabled. Sample text under
 * SampleTextHolder is rebuilt on Show and whenever the text speed changes, and cleared when
 * leaving.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OptionsSubMenu : BackSubMenu {
  // Buttons.
  private Button restoreDefaultsButton;
  private Button applyButton;

  // Controls panel.
  private ControlsPanel controlsPanel;

  // Controller buttons.
  private ControllerButton keyboardButton;
  private ControllerButton controllerButton;

  // Sliders.
  private Slider masterVolumeSlider;
  private Slider musicVolumeSlider;
  private Slider sfxVolumeSlider;
  private Slider voiceVolumeSlider;
  private TextScrollSpeedSlider textScrollSpeedSlider;

  // Start values.
  private float startMasterVolumeValue;
  private float startMusicVolumeValue;
  private float startSfxVolumeValue;
  private float startVoiceVolumeValue;
  private float startTextScrollSpeedValue;

  // Apply panel.
  private GameObject applyChangesPanel;
  private ApplyChangesPopup applyChangesPopup;

  // UI.
  private Transform sampleTextHolder;

  /// <summary>
  /// Folder joined with "/SampleText" to form the prefab path passed to CreatePrefab.
  /// </summary>
  public string sampleTextDirectory = "Prefabs/UI";

  override protected void Awake() {
    base.Awake();

    sampleTextHolder = transform.Find("SampleTextHolder");
    controlsPanel = transform.Find("ControlsPanel").GetComponent<ControlsPanel>();
    applyChangesPanel = transform.Find("ApplyChangesPanel").gameObject;
    applyChangesPopup = transform.Find("ApplyChangesPanel/ApplyChangesPopup").GetComponent<ApplyChangesPopup>();

    // Both only cache references; listeners are attached in OnEnable.
    SetUpButtons();
    SetUpSliders();
  } // Awake ()

  private void SetUpButtons() {
    restoreDefaultsButton = transform.Find("Buttons/RestoreDefaultsButton").GetComponent<Button>();
    applyButton = transform.Find("Buttons/ApplyButton").GetComponent<Button>();

    keyboardButton = transform.Find("ControllerButtons/KeyboardButton").GetComponent<ControllerButton>();
    controllerButton = transform.Find("ControllerButtons/ControllerButton").GetComponent<ControllerButton>();
  } // SetUpButtons ()

  private void SetUpSliders() {
    masterVolumeSlider = transform.Find("SlidersPanel/MasterVolumeSlider/Slider").GetComponent<Slider>();
    musicVolumeSlider = transform.Find("SlidersPanel/MusicVolumeSlider/Slider").GetComponent<Slider>();
    sfxVolumeSlider = transform.Find("SlidersPanel/SfxVolumeSlider/Slider").GetComponent<Slider>();
    voiceVolumeSlider = transform.Find("SlidersPanel/VoiceVolumeSlider/Slider").GetComponent<Slider>();
    textScrollSpeedSlider = transform.Find("SlidersPanel/TextScrollSpeedSlider/Slider").GetComponent<TextScrollSpeedSlider>();
  } // SetUpSliders ()

  override protected void Start() {
    base.Start();

    AddPanAnimator(transform.Find("BackButton").GetComponent<PanAnimator>(), Directions.UP);
    AddPanAnimator(transform.Find("Buttons").GetComponent<PanAnimator>(), Directions.UP);
    AddPanAnimator(transform.Find("SlidersPanel").GetComponent<PanAnimator>(), Directions.RIGHT);
    AddPanAnimator(transform.Find("ControlsPanel").GetComponent<PanAnimator>(), Directions.DOWN);
    AddPanAnimator(transform.Find("ControllerButtons").GetComponent<PanAnimator>(), Directions.LEFT);

    // Hiding the popup here also turns every control on, so the screen starts interactive.
    DetermineControllerType();
    SetApplyChangesPanel(false);
    SetFirstObject(masterVolumeSlider.gameObject);
  } // Start ()

  /// <summary>
  /// Calls base so the back-button listener stays attached along with this class's handlers.
  /// </summary>
  override protected void OnEnable() {
    base.OnEnable();

    restoreDefaultsButton.onClick.AddListener(RestoreDefaults);
    applyButton.onClick.AddListener(Apply);

    keyboardButton.OnEventClick += SetController;
    controllerButton.OnEventClick += SetController;
    textScrollSpeedSlider.OnEventCreateSampleText += CreateSampleText;

    applyChangesPopup.OnEventNo += HandleApplyChangesPopupEventNo;
    applyChangesPopup.OnEventYes += HandleApplyChangesPopupEventYes;
  } // OnEnable ()

  override protected void OnDisable() {
    base.OnDisable();

    restoreDefaultsButton.onClick.RemoveListener(RestoreDefaults);
    applyButton.onClick.RemoveListener(Apply);

    keyboardButton.OnEventClick -= SetController;
    controllerButton.OnEventClick -= SetController;
    textScrollSpeedSlider.OnEventCreateSampleText -= CreateSampleText;

    applyChangesPopup.OnEventNo -= HandleApplyChangesPopupEventNo;
    applyChangesPopup.OnEventYes -= HandleApplyChangesPopupEventYes;
  } // OnDisable ()

  /// <summary>
  /// No: the snapshot goes back into config before leaving, so the edits are dropped.
  /// </summary>
  private void HandleApplyChangesPopupEventNo() {
    Revert();
    ForceBack();
  } // HandleApplyChangesPopupEventNo ()

  /// <summary>
  /// Yes: saves and takes a new snapshot, so the values are kept, then leaves without asking again.
  /// </summary>
  private void HandleApplyChangesPopupEventYes() {
    Apply();
    ForceBack();
  } // HandleApplyChangesPopupEventYes ()

  /// <summary>
  /// Uses the SAMPLE_TEXT label when label data is loaded, otherwise the fixed English fallback,
  /// and keeps only one sample under the holder.
  /// </summary>
  private void CreateSampleText() {
    string text = "Sample text goes here.";
    if (LabelGlobals.dictLabelData != null && LabelGlobals.dictLabelData.ContainsKey("SAMPLE_TEXT")) {
      text = LabelGlobals.dictLabelData["SAMPLE_TEXT"].GetText();
    }

    // Remove previous text.
    foreach (Transform child in sampleTextHolder) {
      // Unity destroys at frame end, so the old child still exists until then while the new one is
      // added beside it.
      Object.Destroy(child.gameObject);
    }

    GameObject sampleText = UIUtilities.CreatePrefab(sampleTextDirectory + "/SampleText", sampleTextHolder);
    TypeText typeText = sampleText.GetComponent<TypeText>();
    typeText.SetForceShow(true);
    typeText.SetText(text, true);
  } // CreateSampleText ()

  /// <summary>
  /// Compares each slider exactly against the snapshot; any difference opens the popup instead of
  /// leaving. For example, master at 0.8 on Show and 0.5 now opens the popup.
  /// </summary>
  protected override void Back() {
    bool differentValues = false;

    if (startMasterVolumeValue != masterVolumeSlider.value) {
      differentValues = true;
    }

    if (startMusicVolumeValue != musicVolumeSlider.value) {
      differentValues = true;
    }

    if (startSfxVolumeValue != sfxVolumeSlider.value) {
      differentValues = true;
    }

    if (startVoiceVolumeValue != voiceVolumeSlider.value) {
      differentValues = true;
    }

    if (startTextScrollSpeedValue != textScrollSpeedSlider.GetSlider().value) {
      differentValues = true;
    }

    if (!differentValues) {
      ForceBack();
    }
    else {
      SetApplyChangesPanel(true);
    }
  } // Back ()

  /// <summary>
  /// Leaves without checking: hides the popup, re-enables the controls, clears the sample text,
  /// then runs the base Back.
  /// </summary>
  private void ForceBack() {
    SetApplyChangesPanel(false);

    // Remove previous text.
    foreach (Transform child in sampleTextHolder) {
      Object.Destroy(child.gameObject);
    }

    base.Back();
  } // ForceBack ()

  /// <summary>
  /// The chosen type's button is made non-interactable and the other stays clickable; for example,
  /// "keyboard" disables the keyboard button and enables the controller one.
  /// </summary>
  private void SetController(string controllerType) {
    keyboardButton.SetInteractable(controllerType != "keyboard");
    controllerButton.SetInteractable(controllerType != "controller");

    controlsPanel.SetController(controllerType);
  } // SetController ()

  /// <summary>
  /// True shows the popup and disables the back, restore, apply and controller buttons and all five
  /// sliders; false reverses it.
  /// </summary>
  private void SetApplyChangesPanel(bool value) {
    applyChangesPanel.SetActive(value);

    backButton.interactable = !value;

    restoreDefaultsButton.interactable = !value;
    applyButton.interactable = !value;

    keyboardButton.gameObject.GetComponent<Button>().interactable = !value;
    controllerButton.gameObject.GetComponent<Button>().interactable = !value;

    masterVolumeSlider.interactable = !value;
    musicVolumeSlider.interactable = !value;
    sfxVolumeSlider.interactable = !value;
    voiceVolumeSlider.interactable = !value;
    textScrollSpeedSlider.GetSlider().interactable = !value;
  } // SetApplyChangesPanel ()

  /**
   * Buttons.
   */

  private void RestoreDefaults() {
    // Calls ConfigManager.CreateData; Apply then saves and takes a new snapshot, so the restored
    // values count as unchanged for Back.
    ConfigManager.Instance.CreateData();
    Apply();
  } // RestoreDefaults ()

  /// <summary>
  /// Saves the config, pushes it into the sliders and master volume, then takes a new snapshot so
  /// Back sees no change.
  /// </summary>
  private void Apply() {
    ConfigManager.Instance.Save();
    UpdateValues();
    StoreStartValues();
  } // Apply ()

  /// <summary>
  /// Writes the snapshot back into the five config values, saves, and pushes them into the sliders.
  /// </summary>
  public void Revert() {
    ConfigGlobals.Instance.GetConfig("masterVolume").f = startMasterVolumeValue;
    ConfigGlobals.Instance.GetConfig("musicVolume").f = startMusicVolumeValue;
    ConfigGlobals.Instance.GetConfig("sfxVolume").f = startSfxVolumeValue;
    ConfigGlobals.Instance.GetConfig("voiceVolume").f = startVoiceVolumeValue;

    ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f = startTextScrollSpeedValue;

    ConfigManager.Instance.Save();
    UpdateValues();
  } // Revert ()

  private void UpdateValues() {
    // Master volume is applied straight to the AudioListener; the other values are set on the
    // sliders.
    AudioListener.volume = ConfigGlobals.Instance.GetConfig("masterVolume").f;
    masterVolumeSlider.value = ConfigGlobals.Instance.GetConfig("masterVolume").f;
    musicVolumeSlider.value = ConfigGlobals.Instance.GetConfig("musicVolume").f;
    sfxVolumeSlider.value = ConfigGlobals.Instance.GetConfig("sfxVolume").f;
    voiceVolumeSlider.value = ConfigGlobals.Instance.GetConfig("voiceVolume").f;

    textScrollSpeedSlider.GetSlider().value = ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f;
    // The slider now equals the config, so the text speed slider sees no change and does not
    // rebuild the sample text.
    textScrollSpeedSlider.UpdateSliderValue();
  } // UpdateValues ()

  /// <summary>
  /// Each opening takes a new snapshot, so Back compares against the values at this Show.
  /// </summary>
  public override void Show() {
    base.Show();

    // Store start values.
    StoreStartValues();

    // Create sample text.
    CreateSampleText();
  } // Show ()

  private void DetermineControllerType() {
    // Picks the controller layout when ControlUtilities reports a controller, otherwise keyboard.
    if (ControlUtilities.GetHasController()) {
      SetController("controller");
    }
    else {
      SetController("keyboard");
    }
  } // DetermineControllerType ()

  private void StoreStartValues() {
    startMasterVolumeValue = ConfigGlobals.Instance.GetConfig("masterVolume").f;
    startMusicVolumeValue = ConfigGlobals.Instance.GetConfig("musicVolume").f;
    startSfxVolumeValue = ConfigGlobals.Instance.GetConfig("sfxVolume").f;
    startVoiceVolumeValue = ConfigGlobals.Instance.GetConfig("voiceVolume").f;

    startTextScrollSpeedValue = ConfigGlobals.Instance.GetConfig(UIConfigs.TYPE_SPEED).f;
  } // StoreStartValues ()
} // OptionsSubMenu
