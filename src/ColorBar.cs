/*
 * Colors a Bar from the shared palette: DISABLED for the background, ROLLOVER for the fill and
 * ROLLOUT for the holder; base.Awake runs first so the fill transform is cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorBar : Bar 
{
    protected override void Awake()
    {
        base.Awake();
        gameObject.GetComponent<Image>().color = ColorDataManager.Instance.dict["DISABLED"].color;
        transform.Find("Bar").gameObject.GetComponent<Image>().color = ColorDataManager.Instance.dict["ROLLOVER"].color;
        transform.Find("BarHolder").gameObject.GetComponent<Image>().color = ColorDataManager.Instance.dict["ROLLOUT"].color;
    }
}
