/*
 * Animated highlight. Two thin lines start off-screen on opposite sides and slide to the centre
 * while the background fades in; hiding fades the whole panel and scales it up. Colours come from
 * the DISABLED and ROLLOVER entries of ColorDataManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightPanel : UIAnimator {
  private UIAnimator lineTop;
  private UIAnimator lineBottom;

  private RectTransform lineTopRect;
  private RectTransform lineBottomRect;

  private UIAnimator bg;

  private float time = 2f;

  override protected void Awake() {
    base.Awake();

    // Lines are 2.1 screen widths long, e.g. 4032 on a 1920-wide screen, and start that far left
    // or right of centre so they sweep in from outside.
    float width = Screen.width * 2.1f;
    float height = 7f;

    lineTopRect = transform.Find("LineTop").GetComponent<RectTransform>();
    lineBottomRect = transform.Find("LineBottom").GetComponent<RectTransform>();

    lineTopRect.sizeDelta = new Vector2(width, height);
    lineBottomRect.sizeDelta = new Vector2(width, height);

    UIUtilities.SetPosition(lineTopRect.gameObject, -width, lineTopRect.anchoredPosition.y);
    UIUtilities.SetPosition(lineBottomRect.gameObject, width, lineBottomRect.anchoredPosition.y);

    lineTop = transform.Find("LineTop").GetComponent<UIAnimator>();
    lineBottom = transform.Find("LineBottom").GetComponent<UIAnimator>();

    bg = transform.Find("Bg").GetComponent<UIAnimator>();
  } // Awake ()

  virtual protected void Start() {
    transform.Find("Bg").GetComponent<Image>().color = ColorDataManager.Instance.dict["DISABLED"].color;
    transform.Find("LineTop").GetComponent<Image>().color = ColorDataManager.Instance.dict["ROLLOVER"].color;
    transform.Find("LineBottom").GetComponent<Image>().color = ColorDataManager.Instance.dict["ROLLOVER"].color;

    Show();
  } // Start ()

  public void Show() {
    lineTop.MoveTo(0f, lineTopRect.localPosition.y, time);
    lineBottom.MoveTo(0f, lineBottomRect.localPosition.y, time);

    bg.FadeIn(time, true);
  } // Show ()

  public void Hide() {
    // Shrinks the shared time field, so a first Hide lasts 0.6 seconds and any later Show or Hide
    // uses the shortened value.
    time *= 0.3f;
    FadeOut(time, true);

    float factor = 2f;
    ScaleTo(factor, factor, time);
  } // Hide ()
} // HighlightPanel
