using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Tints the object's Image from the shared palette: ROLLOVER while it is selected through the
/// event system, and ROLLOUT otherwise, including at Awake before any selection.
/// </summary>
public class ColorButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    Image image;

    void Awake()
    {
        image = gameObject.GetComponent<Image>();
        image.color = ColorDataManager.Instance.dict["ROLLOUT"].color;
    }

    public void OnSelect(BaseEventData eventData)
    {
        image.color = ColorDataManager.Instance.dict["ROLLOVER"].color;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        image.color = ColorDataManager.Instance.dict["ROLLOUT"].color;
    }
}
