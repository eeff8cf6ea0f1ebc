/*
 * Base for codex list buttons. It adds lock handling, an Alert child image, a Button and a
 * TextButton, and routes clicks to an overridable HandleClick. Subclasses override Refresh to
 * update the alert.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodexButton : LockButton
{
    protected Image alert;
    protected TextButton textButton;
    Button button;

    protected override void Awake()
    {
        base.Awake();
        alert = transform.Find("Alert").GetComponent<Image>();

        if (gameObject.GetComponent<Button>() == null)
        {
            gameObject.AddComponent<Button>();
        }

        // Added without a check, unlike the Button, and kept so subclasses can set the label.
        textButton = gameObject.AddComponent<TextButton>();
        button = gameObject.GetComponent<Button>();
    }

    protected void SetAlert(bool value)
    {
        alert.gameObject.SetActive(value);
    }

    public virtual void Refresh()
    {

    }

    void OnEnable()
    {
        button.onClick.AddListener(HandleClick);
    }

    void OnDisable()
    {
        if (button != null)
        {
            button.onClick.RemoveListener(HandleClick);
        }
    }

    protected virtual void HandleClick()
    {
        
    }
}
