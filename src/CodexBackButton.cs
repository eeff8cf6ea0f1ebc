/*
 * Labels a button BACK and, when clicked, raises an event carrying the category data last stored
 * by SetCategoryData, or null if none was set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CodexBackButton : MonoBehaviour 
{
    CategoryData categoryData;
    Button button;

    public delegate void EventClick(CategoryData value);
    public event EventClick OnEventClick;

    void Awake()
    {
        if (GetComponent<TextButton>() == null)
        {
            gameObject.AddComponent<TextButton>();
        }

        if (GetComponent<TextButton>() != null)
        {
            GetComponent<TextButton>().SetText("BACK");
        }

        button = GetComponent<Button>();
    }

    void OnEnable()
    {
        button.onClick.AddListener(Click);
    }

    void OnDisable()
    {
        button.onClick.RemoveListener(Click);
    }

    void Click()
    {
        if (OnEventClick != null)
        {
            OnEventClick(categoryData);
        }
    }

    /// <summary>
    /// Set this before the click, since the click passes whatever value is held at that moment.
    /// </summary>
    public void SetCategoryData(CategoryData value)
    {
        categoryData = value;
    }
}
