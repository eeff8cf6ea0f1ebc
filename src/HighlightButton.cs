using UnityEngine;

/// <summary>
/// Toggles a child named Highlight, which is hidden at Awake; GetHighlighted also reads false while
/// a parent is inactive.
/// </summary>
public class HighlightButton : MonoBehaviour 
{
    GameObject highlight;

    void Awake()
    {
        highlight = transform.Find("Highlight").gameObject;
        highlight.SetActive(false);
    }

    public void SetHighlighted(bool value)
    {
        highlight.SetActive(value);
    }

    public bool GetHighlighted()
    {
        return highlight.activeInHierarchy;
    }
}
