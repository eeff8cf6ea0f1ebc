using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fade overlay that fades out at Start, or starts transparent when autoFade is off. FadeIn turns
/// on raycast blocking, and the end event fires only when alpha reaches 1.
/// </summary>
public class Fader : UIAnimator
{
    public bool autoFade = true;

    protected override void Awake()
    {
        base.Awake();
        image.raycastTarget = false;
    }

    void Start()
    {        
        if (autoFade)
        {
            FadeOut();
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    public override void FadeIn(float time = 1.5f, bool forceAlpha = true)
    {
        image.raycastTarget = true;
        base.FadeIn(time, forceAlpha);
    }

    protected override void SendEventEndAnimation()
    {
        if (canvasGroup.alpha == 1)
        {
            base.SendEventEndAnimation();
        }
    }
}
