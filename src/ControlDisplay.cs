/*
 * Shows one control: its name in Text and, under ControlKey, either a mirrored arrow, a
 * start/select icon or the key name as text, chosen by the key bound for a given input scheme.
 * SetControl must run before SetController, which returns early when no control is set. Key
 * visuals are tinted with the DISABLED palette color at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlDisplay : Labeller 
{
    Control control;
    Text keyText;
    GameObject arrow;
    GameObject startSelect;

    protected override void Awake()
    {
        base.Awake();

        text = transform.Find("Text").GetComponent<Text>();
        text.text = string.Empty;

        keyText = transform.Find("ControlKey/Text").GetComponent<Text>();
        arrow = transform.Find("ControlKey/Arrow").gameObject;
        startSelect = transform.Find("ControlKey/StartSelect").gameObject;

        SetUpColors();
    }

    void SetUpColors()
    {
        keyText.color = ColorDataManager.Instance.dict["DISABLED"].color;
        arrow.GetComponent<Image>().color = ColorDataManager.Instance.dict["DISABLED"].color;
        startSelect.GetComponent<Image>().color = ColorDataManager.Instance.dict["DISABLED"].color;
    }

    public void SetController(string value)
    {
        if (control == null)
        {
            return;
        }

        // Both icons are hidden first so that only the matching one shows after the switch.
        arrow.SetActive(false);
        startSelect.SetActive(false);

        text.text = control.name;
        SetText(string.Empty);

        // The argument is a key of control.keys, such as keyboard or controller. For example, a
        // key of left shows the arrow at x scale -1, right shows it at 1, and any unlisted key
        // shows its name in keyText.
        switch (control.keys[value].key)
        {
        case "left":
            SpriteUtilities.SetScale(arrow, -1, 1);
            arrow.SetActive(true);
            break;
        case "right":
            SpriteUtilities.SetScale(arrow, 1, 1);
            arrow.SetActive(true);
            break;
        case "start":
            SpriteUtilities.SetScale(startSelect, -1, 1);
            startSelect.SetActive(true);
            break;
        case "select":
            SpriteUtilities.SetScale(startSelect, 1, 1);
            startSelect.SetActive(true);
            break;
        default:
            SetText(control.keys [value].key);
            break;
        }
    }

    public void SetControl(Control value)
    {
        if (value == null)
        {
            return;
        }

        control = value;                    
        id = control.name;
    }

    void SetText(string keyTextValue)
    {
        if (keyText != null)
        {
            keyText.text = keyTextValue;
        }
    }
}
