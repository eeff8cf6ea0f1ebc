/*
 * Sizes a child named Bar as a fill by setting its right anchor to a 0–1 fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour 
{
    RectTransform bar;

    protected virtual void Awake()
    {
        bar = transform.Find("Bar").GetComponent<RectTransform>();
    }

    public void SetPercentage(float percentage)
    {
        bar.anchorMax = new Vector2(percentage, 1);
    }
}
