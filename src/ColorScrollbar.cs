/*
 * Colors a scrollbar at Awake: a white handle, a DISABLED track, and ROLLOUT or ROLLOVER tints for
 * the normal, highlighted, pressed and disabled states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorScrollbar : MonoBehaviour 
{
    void Awake()
    {
        // handle
        transform.Find("Sliding Area/Handle").GetComponent<Image>().color = Color.white;

        // track
        gameObject.GetComponent<Image>().color = ColorDataManager.Instance.dict["DISABLED"].color;

        Scrollbar scrollbar = gameObject.GetComponent<Scrollbar>();
        // ColorBlock is a struct, so this copy is edited and then assigned back; setting fields on
        // scrollbar.colors directly would not apply.
        ColorBlock colors = scrollbar.colors;
        colors.normalColor = ColorDataManager.Instance.dict["ROLLOUT"].color; 
        colors.highlightedColor = ColorDataManager.Instance.dict["ROLLOVER"].color;
        colors.pressedColor = ColorDataManager.Instance.dict["ROLLOVER"].color;
        colors.disabledColor = ColorDataManager.Instance.dict["ROLLOUT"].color;
        scrollbar.colors = colors;
    }
}
