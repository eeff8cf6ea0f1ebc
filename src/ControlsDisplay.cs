/*
 * Fills two lists with control rows at Start, one for the keyboard and one for a controller. Each
 * row is a ControlText prefab placed under the list's transform, in call order. Its Key and Value
 * children get Labeller ids, and font size handlers are added to the row's texts. The only
 * difference between the lists is how wide each row's image is.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsDisplay : MonoBehaviour {
    private Transform keyboardControls;
    private Transform controllerControls;

    private void Start() {
        keyboardControls = transform.Find("Texts/KeyboardControls");
        controllerControls = transform.Find("Texts/ControllerControls");
        // These handlers are set up on the fixed headings before the rows are built.
        UIUtilities.AddFontSizeHandler(transform.Find("Texts/Controls").gameObject, 0, 2);
        UIUtilities.AddFontSizeHandler(transform.Find("Texts/Categories/Keyboard").gameObject, 1, 1);
        UIUtilities.AddFontSizeHandler(transform.Find("Texts/Categories/Controller").gameObject, 1, 1);
        UIUtilities.AddTextFontSizeHandler(transform.Find("Headphones/Headphones").gameObject);
        DetermineKeyboardControls();
        DetermineControllerControls();
    }

    private void DetermineKeyboardControls() {
        CreateControlsText(keyboardControls, "controls_up_keyboard", "controls_up");
        CreateControlsText(keyboardControls, "controls_down_keyboard", "controls_down");
        CreateControlsText(keyboardControls, "controls_left_keyboard", "controls_left");
        CreateControlsText(keyboardControls, "controls_right_keyboard", "controls_right");
        CreateControlsText(keyboardControls, "controls_sneak_keyboard", "controls_sneak");
        CreateControlsText(keyboardControls, "controls_run_keyboard", "controls_run");
        CreateControlsText(keyboardControls, "controls_peek_through_door_keyboard", "controls_peek_through_door");
        CreateControlsText(keyboardControls, "controls_confirm_action_keyboard", "controls_confirm_action");
        CreateControlsText(keyboardControls, "controls_peek_left_keyboard", "controls_peek_left");
        CreateControlsText(keyboardControls, "controls_peek_right_keyboard", "controls_peek_right");
        CreateControlsText(keyboardControls, "controls_inventory_keyboard", "controls_inventory");
        CreateControlsText(keyboardControls, "controls_pause_cancel_keyboard", "controls_pause_cancel");
    }

    private void DetermineControllerControls() {
        // Controller rows take 7% of the list width for the image, against 22% for keyboard rows.
        float percentage = 0.07f;
        CreateControlsText(controllerControls, "controls_up_controller", "controls_up", percentage);
        CreateControlsText(controllerControls, "controls_down_controller", "controls_down", percentage);
        CreateControlsText(controllerControls, "controls_left_controller", "controls_left", percentage);
        CreateControlsText(controllerControls, "controls_right_controller", "controls_right", percentage);
        CreateControlsText(controllerControls, "controls_sneak_controller", "controls_sneak", percentage);
        CreateControlsText(controllerControls, "controls_run_controller", "controls_run", percentage);
        CreateControlsText(controllerControls, "controls_peek_through_door_controller", "controls_peek_through_door", percentage);
        CreateControlsText(controllerControls, "controls_confirm_action_controller", "controls_confirm_action", percentage);
        CreateControlsText(controllerControls, "controls_peek_left_controller", "controls_peek_left", percentage);
        CreateControlsText(controllerControls, "controls_peek_right_controller", "controls_peek_right", percentage);
        CreateControlsText(controllerControls, "controls_inventory_controller", "controls_inventory", percentage);
        CreateControlsText(controllerControls, "controls_pause_controller", "controls_pause", percentage);
    }

    private void CreateControlsText(Transform transformValue, string keyId, string valueId, float percentage = 0.22f) {
        GameObject controlText = UIUtilities.CreatePrefab("Prefabs/UI/ControlText", transformValue);
        // The width is read from the container's rect at Start. If layout has not sized it yet,
        // the minimum width comes out as zero.
        controlText.transform.Find("Image").GetComponent<LayoutElement>().minWidth = transformValue.GetComponent<RectTransform>().rect.width * percentage;
        // Labeller ids are set right after AddComponent, so they are in place before any later
        // frame reads them.
        controlText.transform.Find("Key").gameObject.AddComponent<Labeller>().id = keyId;
        controlText.transform.Find("Value").gameObject.AddComponent<Labeller>().id = valueId;
        UIUtilities.AddFontSizeHandler(controlText.transform.Find("Key").gameObject, 0f, 0.55f);
        UIUtilities.AddFontSizeHandler(controlText.transform.Find(":").gameObject, 0f, 0.55f);
        UIUtilities.AddFontSizeHandler(controlText.transform.Find("Value").gameObject, 0f, 0.55f);
    }
}
