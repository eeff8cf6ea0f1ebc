/*
 * Slides a UI element between a shown position, taken from where it sits when SetUp runs, and a
 * hidden position offset by the distance along one axis, fading it at the same time through the
 * base MoveTo and FadeIn/FadeOut. SetUp must come before Show and Hide, since both positions are
 * zero until then.
 */
using UnityEngine;

public class PanAnimator : UIAnimator
{
	private float distance;
	private Vector3 hidePos;
	private Vector3 showPos;
	private float time = 0.4f;

	protected override void Awake()
	{
		base.Awake();

		canvasGroup.alpha = 0f;
	}

	public void SetUp(string direction, float distanceValue = 100, bool autoShow = true)
	{
		distance = distanceValue;

		RectTransform rect = gameObject.GetComponent<RectTransform>();

		showPos = new Vector3(rect.localPosition.x, rect.localPosition.y, rect.localPosition.z);
		hidePos = new Vector3(rect.localPosition.x, rect.localPosition.y, rect.localPosition.z);

		switch (direction)
		{
			case Directions.UP:
				hidePos.y -= distance;
				break;
			case Directions.DOWN:
				hidePos.y += distance;
				break;
			case Directions.LEFT:
				hidePos.x += distance;
				break;
			case Directions.RIGHT:
				hidePos.x -= distance;
				break;
		}

		if (autoShow)
		{
			Show();
		}
	}

	public virtual void Show(bool reverse = false)
	{
		if (reverse)
		{
			// Reverse mirrors the hidden spot through the shown one: shown (0,0) and hidden
			// (100,0) start from (-100,0).
			UIUtilities.SetPosition(gameObject, 2 * showPos.x - hidePos.x, 2 * showPos.y - hidePos.y);
		}
		else
		{
			UIUtilities.SetPosition(gameObject, hidePos.x, hidePos.y);
		}

		MoveTo(showPos.x, showPos.y, time);
		FadeIn(time, true);
	}

	public virtual void Hide(bool reverse = false, bool destroy = true)
	{
		if (reverse)
		{
			MoveTo(2 * showPos.x - hidePos.x, 2 * showPos.y - hidePos.y, time);
		}
		else
		{
			MoveTo(hidePos.x, hidePos.y, time);
		}

		FadeOut(time, destroy);
	}
}
