using UnityEngine;
using UnityEngine.UI;

using TMPro;

/// <summary>
/// Fills this object's text from a label id once the labels and language are ready, then removes
/// itself.
/// </summary>
public class Labeller : MonoBehaviour
{
    public delegate void EventLabelSet();
    public event EventLabelSet OnEventLabelSet;

    public string id;

    protected Text text;
    private TextMeshProUGUI tmProUGUIText;
    private TextMeshPro tmText;

    protected virtual void Awake()
    {
        // Clears the text components present, so no placeholder shows before the label arrives.
        text = gameObject.GetComponent<Text>();
        tmProUGUIText = gameObject.GetComponent<TextMeshProUGUI>();
        tmText = gameObject.GetComponent<TextMeshPro>();

        if (text != null)
        {
            text.text = string.Empty;
        }
        if (tmProUGUIText != null)
        {
            tmProUGUIText.text = string.Empty;
        }
        if (tmText != null)
        {
            tmText.text = string.Empty;
        }
    }

    private void Update()
    {
        // Ensure an id has been chosen.
        if (id == string.Empty)
        {
            return;
        }

        // Ensure the static labels are loaded.
        if (LabelGlobals.dictLabelData == null || !LabelGlobals.dictLabelData.ContainsKey(id))
        {
            return;
        }

        // HACK: Occurs if going from SceneA -> SceneB -> SceneC with a label loaded on SceneB.
        if (LocalizationManager.Instance == null)
        {
            return;
        }

        // HACK: Occurs after destroying the singleton from OnApplicationQuit.
        if (LocalizationManager.Instance.GetLanguage() == null)
        {
            return;
        }

        // Overwrite object labels (text) with the selected language.
        if (text != null)
        {
            text.text = LabelGlobals.dictLabelData[id].GetText();
        }

        if (tmProUGUIText != null)
        {
            // Literal "\n" sequences become line breaks only for TextMeshPro components.
            tmProUGUIText.text = LabelGlobals.dictLabelData[id].GetText().Replace("\\n", "\n");
        }

        if (tmText != null)
        {
            tmText.text = LabelGlobals.dictLabelData[id].GetText().Replace("\\n", "\n");
        }

        // Fired after the text is written, so handlers can read and rewrite it.
        if (OnEventLabelSet != null)
        {
            OnEventLabelSet();
        }

        // Destroy the labeller once labeling has been completed.
        Destroy(GetComponent<Labeller>());
    }

    public string GetText()
    {
        // Reads the first component present: Text, then TextMeshProUGUI, then TextMeshPro.
        if (text != null)
        {
            return text.text;
        }
        if (tmProUGUIText != null)
        {
            return tmProUGUIText.text;
        }
        if (tmText != null)
        {
            return tmText.text;
        }

        return string.Empty;
    }
}
