using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tween helper for UI objects built on iTween, covering Image or CanvasGroup alpha, rotation,
/// local position and scale. Each public animation call adds one to animationQueue, and the
/// completion callback of its last tween subtracts one. OnEventEndAnimation fires when the count
/// drops to zero or below. iTween reaches the update and completion methods by name, so those
/// strings must match the method names, and Awake must run first to cache the components and
/// rotation.
/// </summary>
public class UIAnimator : MonoBehaviour
{
    protected CanvasGroup canvasGroup;
    protected Image image;
    /// <summary>
    /// Count of running animation calls; GetAnimating reports true while it is above zero.
    /// </summary>
    protected int animationQueue;
    private RectTransform rectTransform;
    /// <summary>
    /// Euler angles cached at Awake and changed only by the rotate tweens, so rotations applied
    /// elsewhere are not used as start values.
    /// </summary>
    private Vector3 rotationVector;

    public delegate void EventEndAnimation();
    public event EventEndAnimation OnEventEndAnimation;

    protected virtual void Awake()
    {
        if (gameObject.GetComponent<CanvasGroup>() == null)
        {
            gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        image = gameObject.GetComponent<Image>();
        rotationVector = transform.rotation.eulerAngles;
        rectTransform = transform.GetComponent<RectTransform>();
    }

    #region "Alpha"
    public void AlphaTo(float target, float time = 0.4f)
    {
        // One increment per call, matched by the single EndAnimation completion below.
        animationQueue++;

        // Starts from the alpha of the Image color, not the CanvasGroup alpha, so an Image must be
        // on this object.
        float current = image.color.a;
        iTween.ValueTo(gameObject, iTween.Hash("from", current, "to", target, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateAlpha", "oncomplete", "EndAnimation"));
    }

    void UpdateAlpha(float value)
    {
        UIUtilities.SetAlpha(image, value);
    }

    public virtual void FadeIn(float time = 3, bool forceAlpha = true)
    {
        // With forceAlpha true the fade always starts from 0; with false it fades from the current
        // alpha, for example from 0.6 to 1.
        if (forceAlpha)
        {
            canvasGroup.alpha = 0;
        }

        CanvasGroupAlphaTo(1, time);
    }

    public virtual void FadeOut(float time = 3, bool destroy = false)
    {
        CanvasGroupAlphaTo(0, time, destroy);
    }

    public void CanvasGroupAlphaTo(float target, float time = 0.4f, bool destroy = false)
    {
        animationQueue++;

        float current = canvasGroup.alpha;

        // With destroy, the completion calls Destroy, which still runs EndAnimation before
        // removing the object, so listeners are notified.
        if (destroy)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", current, "to", target, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateCanvasGroupAlpha", "oncomplete", "Destroy"));
        }
        else
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", current, "to", target, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateCanvasGroupAlpha", "oncomplete", "EndAnimation"));
        }
    }

    void UpdateCanvasGroupAlpha(float value)
    {
        canvasGroup.alpha = value;
    }
    #endregion

    #region "Rotate"
    public void RotateTo(float targetX, float targetY, float time = 0.4f)
    {
        animationQueue++;

        // Only the Y tween has a completion callback, so one increment pairs with one decrement;
        // both tweens share the same time and finish together.
        iTween.ValueTo(gameObject, iTween.Hash("from", GetRotateX(), "to", targetX, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateRotateX"));
        iTween.ValueTo(gameObject, iTween.Hash("from", GetRotateY(), "to", targetY, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateRotateY", "oncomplete", "EndAnimation"));
    }

    float GetRotateX()
    {
        return rotationVector.x;
    }

    float GetRotateY()
    {
        return rotationVector.y;
    }

    void UpdateRotateX(float value)
    {
        rotationVector.x = value;
        transform.rotation = Quaternion.Euler(rotationVector);
    }

    void UpdateRotateY(float value)
    {
        rotationVector.y = value;
        transform.rotation = Quaternion.Euler(rotationVector);
    }
    #endregion

    #region "Move"
    public void MoveTo(float targetX, float targetY, float time = 0.4f)
    {
        animationQueue++;

        // As with rotation, only the Y tween completes the animation count.
        iTween.ValueTo(gameObject, iTween.Hash("from", GetMoveX(), "to", targetX, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateMoveX"));
        iTween.ValueTo(gameObject, iTween.Hash("from", GetMoveY(), "to", targetY, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateMoveY", "oncomplete", "EndAnimation"));
    }

    float GetMoveX()
    {
        return rectTransform.localPosition.x;
    }

    float GetMoveY()
    {
        return rectTransform.localPosition.y;
    }

    void UpdateMoveX(float value)
    {
        // Converting through Vector2 writes z back as 0.
        Vector2 position = rectTransform.localPosition;
        position.x = value;
        rectTransform.localPosition = position;
    }

    void UpdateMoveY(float value)
    {
        Vector2 position = rectTransform.localPosition;
        position.y = value;
        rectTransform.localPosition = position;
    }
    #endregion

    #region "Scale"
    public void ScaleTo(float targetX, float targetY, float time = 0.4f)
    {
        animationQueue++;

        iTween.ValueTo(gameObject, iTween.Hash("from", GetRectScaleX(), "to", targetX, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateRectScaleX"));
        iTween.ValueTo(gameObject, iTween.Hash("from", GetRectScaleY(), "to", targetY, "time", time, "easetype", "easeInOutSine", "onupdate", "UpdateRectScaleY", "oncomplete", "EndAnimation"));
    }

    float GetRectScaleX()
    {
        return rectTransform.localScale.x;
    }

    float GetRectScaleY()
    {
        return rectTransform.localScale.y;
    }

    void UpdateScale(float value)
    {
        SpriteUtilities.SetScale(gameObject, value, value);
    }

    void UpdateRectScaleX(float value)
    {
        // As with movement, the z scale is written back as 0.
        Vector2 scale = rectTransform.localScale;
        scale.x = value;
        rectTransform.localScale = scale;
    }

    void UpdateRectScaleY(float value)
    {
        Vector2 scale = rectTransform.localScale;
        scale.y = value;
        rectTransform.localScale = scale;
    }
    #endregion

    protected virtual void Destroy()
    {
        EndAnimation();        
        Destroy(gameObject);        
    }

    /// <summary>
    /// For example, two overlapping calls raise the count to 2; the first completion drops it to 1
    /// with no event, and the second drops it to 0 and fires the event.
    /// </summary>
    void EndAnimation()
    {
        animationQueue--;

        // Uses <= so that a count pushed below zero still notifies.
        if (animationQueue <= 0)
        {
            SendEventEndAnimation();
        }
    }

    /// <summary>
    /// Overridable so that subclasses such as Fader can filter when the event is raised.
    /// </summary>
    protected virtual void SendEventEndAnimation()
    {
        if (OnEventEndAnimation != null)
        {
            OnEventEndAnimation();
        }
    }

    #region "Get"
    public bool GetAnimating()
    {
        return animationQueue > 0;
    }

    public float GetAlpha()
    {
        return canvasGroup.alpha;
    }
    #endregion
}
