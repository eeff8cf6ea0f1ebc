/*
 * PanTo records the start and the target. Update then adds elapsed time and places the object at
 * the eased fraction. When the fraction reaches one, panning is cleared and the event is raised. A
 * zero or negative time jumps to the target at once.
 */
using UnityEngine;

// Pans its camera (localPosition x, y) to a position over a time, then raises OnEventPanComplete.
public class PanCamera : MonoBehaviour
{
	public delegate void EventPanComplete();
	public event EventPanComplete OnEventPanComplete;

	private Vector2 from;
	private Vector2 to;
	private float time;
	private float elapsed;
	private bool panning;

	public void PanTo(Vector2 position, float value)
	{
		from = transform.localPosition;
		to = position;
		time = value;
		elapsed = 0f;
		panning = true;

		if (time <= 0)
		{
			UpdatePan(1f);
		}
	}

	public bool GetPanning()
	{
		return panning;
	}

	private void Update()
	{
		if (!panning)
		{
			return;
		}

		elapsed += Time.deltaTime;
		UpdatePan(elapsed / time);
	}

	private void UpdatePan(float ratio)
	{
		if (ratio >= 1f)
		{
			ratio = 1f;
		}

		float ease = Ease(ratio);

		SpriteUtilities.SetPosition(gameObject, from.x + (to.x - from.x) * ease, from.y + (to.y - from.y) * ease);

		if (ratio < 1f)
		{
			return;
		}

		panning = false;

		if (OnEventPanComplete != null)
		{
			OnEventPanComplete();
		}
	}

	// easeInOut: slow start, slow end
	public static float Ease(float ratio)
	{
		// Smoothstep 3r² − 2r³: 0.25 gives about 0.156, 0.5 gives 0.5, and 1 gives exactly 1.
		return ratio * ratio * (3f - 2f * ratio);
	}
}
