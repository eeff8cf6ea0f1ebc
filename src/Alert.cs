/*
 * A panning notification that shows its text on request and hides itself after a fixed number of
 * unpaused frames, raising OnEventHide as hiding begins and OnEventHidden when its Destroy runs.
 */
using UnityEngine;
using TMPro;

public class Alert : PanAnimator
{
	public delegate void EventHidden(Alert alert);
	public event EventHidden OnEventHidden;

	public delegate void EventHide(Alert alert);
	public event EventHide OnEventHide;

	private TextMeshProUGUI text;
	private int hideCount;
	private int hideMax = 100;

	protected override void Awake()
	{
		base.Awake();

		text = transform.Find("Text").GetComponent<TextMeshProUGUI>();

		// The hidden spot is 100 units to the right, and the alert waits for Show instead of
		// showing at once.
		SetUp(Directions.LEFT, 100f, false);
	}

	private void Update()
	{
		if (StatusGlobals.Instance != null)
		{
			if (StatusGlobals.Instance.GetPaused())
			{
				return;
			}
		}

		// Counts frames, not seconds: Show sets 100, so Hide runs on the 100th Update that is not
		// paused.
		if (hideCount > 0)
		{
			hideCount -= 1;

			if (hideCount <= 0)
			{
				Hide();
			}
		}
	}

	public void SetText(string value)
	{
		text.text = value;
	}

	protected override void Destroy()
	{
		if (OnEventHidden != null)
			OnEventHidden(this);

		base.Destroy();
	}

	public override void Show(bool reverse = false)
	{
		hideCount = hideMax;

		base.Show(reverse);
	}

	public override void Hide(bool reverse = true, bool destroy = true)
	{
		if (OnEventHide != null)
			OnEventHide(this);

		base.Hide(reverse, destroy);
	}
}
