using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that reports its controllerType string through an event when clicked, adding Button and
/// CanvasGroup components if they are absent; the panel sets controllerType.
/// </summary>
public class ControllerButton : MonoBehaviour 
{
    Button button;
    CanvasGroup canvasGroup;

    public delegate void EventClick(string type);
    public event EventClick OnEventClick;

    public string controllerType;

    void Awake()
    {
        if (gameObject.GetComponent<Button>() == null)
        {
            gameObject.AddComponent<Button>();
        }

        button = gameObject.GetComponent<Button>();
        button.onClick.AddListener(HandleClick);

        if (gameObject.GetComponent<CanvasGroup>() == null)
        {
            gameObject.AddComponent<CanvasGroup>();
        }

        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    void OnDestroy()
    {
        button.onClick.RemoveListener(HandleClick);
    }

    /// <summary>
    /// Interactable buttons fade to 0.25 alpha and a non-interactable one shows at full alpha, so
    /// with the panel marking the chosen type non-interactable, the current choice stands out.
    /// </summary>
    public void SetInteractable(bool value)
    {
        button.interactable = value;

        if (value)
        {
            canvasGroup.alpha = 0.25f;
        }
        else
        {
            canvasGroup.alpha = 1;
        }
    }

    protected virtual void HandleClick()
    {
        if (OnEventClick != null)
        {
            OnEventClick(controllerType);
        }
    }
}
