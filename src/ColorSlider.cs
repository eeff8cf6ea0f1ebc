/*
 * Colors a slider at Awake: a white handle, a ROLLOUT fill, and ROLLOUT or ROLLOVER transition
 * tints from the shared palette.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSlider : MonoBehaviour 
{
    void Awake()
    {
        // handle
        transform.Find("Handle Slide Area/Handle").GetComponent<Image>().color = Color.white;        

        // fill
        transform.Find("Fill Area/Fill").GetComponent<Image>().color = ColorDataManager.Instance.dict["ROLLOUT"].color;        

        Slider slider = gameObject.GetComponent<Slider>();
        // Edited as a copy and written back at the end because ColorBlock is a struct; the handle
        // and fill paths must exist as children.
        ColorBlock colors = slider.colors;
        colors.normalColor = ColorDataManager.Instance.dict["ROLLOUT"].color; 
        colors.highlightedColor = ColorDataManager.Instance.dict["ROLLOVER"].color;
        colors.pressedColor = ColorDataManager.Instance.dict["ROLLOVER"].color;
        colors.disabledColor = ColorDataManager.Instance.dict["ROLLOUT"].color;
        slider.colors = colors;
    }    
}
