/*
 * Shows a caption on the button: an id found in the label dictionary becomes that label's text,
 * and any other id is shown as it stands. SetText tries once; if the labels or the language are
 * not loaded yet, pending stays set and Update retries each frame until ApplyText succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

// Shows a label (by id) on its button's Text or TextMeshProUGUI; an id without a label is shown as it is.
public class TextButton : MonoBehaviour
{
    private string id = string.Empty;
    private bool pending;

    public void SetText(string value)
    {
        id = value == null ? string.Empty : value;
        pending = !ApplyText();
    }

    private void Update()
    {
        if (pending)
        {
            pending = !ApplyText();
        }
    }

    // False while the labels or the language are not loaded yet.
    private bool ApplyText()
    {
        string text = id;
        bool done = true;

        if (!string.IsNullOrEmpty(id))
        {
            if (LabelGlobals.dictLabelData == null && FindObjectOfType<LabelDataManager>() != null)
            {
                LabelDataManager labelDataManager = LabelDataManager.Instance;
            }

            if (LabelGlobals.dictLabelData == null)
            {
                // Until the labels load, the raw id is written as a placeholder.
                done = false;
            }
            else if (LabelGlobals.dictLabelData.ContainsKey(id))
            {
                if (LocalizationManager.Instance == null || LocalizationManager.Instance.GetLanguage() == null)
                {
                    done = false;
                }
                else
                {
                    // Label texts hold literal backslash-n pairs, which become real line breaks.
                    text = LabelGlobals.dictLabelData[id].GetText().Replace("\\n", "\n");
                }
            }
        }

        Text[] texts = gameObject.GetComponentsInChildren<Text>();
        if (texts.Length > 0)
        {
            texts[0].text = text;
            // With a legacy Text present, no TextMeshProUGUI is touched; only the first component
            // of either kind is ever written.
            return done;
        }

        TextMeshProUGUI[] tmTexts = gameObject.GetComponentsInChildren<TextMeshProUGUI>();
        if (tmTexts.Length > 0)
        {
            tmTexts[0].text = text;
        }

        return done;
    }
}
