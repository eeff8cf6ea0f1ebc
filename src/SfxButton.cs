/*
 * Plays UI sounds through Audio, passing uri along: overSfx on select when it is non-empty, and
 * clickSfx on both pointer down and submit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SfxButton : MonoBehaviour, ISelectHandler, IPointerDownHandler, ISubmitHandler 
{
    public string clickSfx = "button_click";
    public string overSfx = string.Empty;

    public string uri = "UI";

    public void OnSelect(BaseEventData eventData)
    {
        if (overSfx != string.Empty)
        {
            Audio.Instance.PlaySFX(overSfx, uri);
        }
    }

    public void OnPointerDown(PointerEventData eventData) 
    {
        PlayClickSFX();
    }

    public void OnSubmit(BaseEventData data)
    {
        PlayClickSFX();
    }

    void PlayClickSFX()
    {
        Audio.Instance.PlaySFX(clickSfx, uri);
    }
}
