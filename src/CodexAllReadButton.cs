/*
 * Labels a button ALL_READ, disables it when all codex entries are already read, and raises a
 * parameterless event when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodexAllReadButton : MonoBehaviour 
{
    Button button;

    public delegate void EventClick();
    public event EventClick OnEventClick;

    void Awake()
    {
        if (gameObject.GetComponent<TextButton>() == null)
        {
            gameObject.AddComponent<TextButton>();
        }

        gameObject.GetComponent<TextButton>().SetText("ALL_READ");
        button = GetComponent<Button>();
        // Checked only once in Awake, so the button's state does not change when entries are read
        // later.
        button.interactable = ! CodexManager.Instance.GetAllEntriesRead();
    }

    void OnEnable()
    {
        button.onClick.AddListener(HandleClick);
    }

    void OnDisable()
    {
        button.onClick.RemoveListener(HandleClick);
    }

    public void HandleClick()
    {
        if (OnEventClick != null)
        {
            OnEventClick();
        }
    }
}
