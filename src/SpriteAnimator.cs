/*
 * Tweens a GameObject's local position, X/Y rotation and X/Y scale with iTween, which calls a
 * private setter here by name on each update and EndAnimation on completion. Each start adds one
 * to animationQueue and each completion removes one, and OnEventEndAnimation is raised when it
 * reaches zero or below, so overlapping tweens report once all have ended. Rotation angles live in
 * rotationVector, seeded from the transform in Awake.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
	public delegate void EventEndAnimation();
	public event EventEndAnimation OnEventEndAnimation;

	private Vector3 rotationVector;
	/// <summary>
	/// Tweens started and not yet finished; GetAnimating reports whether this is above zero.
	/// </summary>
	protected int animationQueue;

	protected virtual void Awake()
	{
		rotationVector = transform.rotation.eulerAngles;
	}

	////////////////////////////////////////////////////////////////////////////
	// Move

	public void MoveXTo(float targetX, float time = 0.4f)
	{
		animationQueue += 1;

		// The onupdate and oncomplete names must match the methods here, since iTween finds them
		// by string.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", transform.localPosition.x,
				"to", targetX,
				"time", time,
				"easetype", "easeInOutSine", "onupdate",
				"UpdateMoveX",
				"oncomplete", "EndAnimation"
			)
		);
	}

	private void UpdateMoveX(float value)
	{
		// Only x changes; y and z are kept.
		var t = transform.localPosition;
		t.x = value;
		transform.localPosition = t;
	}

	////////////////////////////////////////////////////////////////////////////
	// Move Y

	public void MoveYTo(float targetY, float time = 0.4f)
	{
		animationQueue += 1;

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", transform.localPosition.y,
				"to", targetY,
				"time", time,
				"easetype", "easeInOutSine", "onupdate",
				"UpdateMoveY",
				"oncomplete", "EndAnimation"
			)
		);
	}

	private void UpdateMoveY(float value)
	{
		var t = transform.localPosition;
		t.y = value;
		transform.localPosition = t;
	}

	////////////////////////////////////////////////////////////////////////////
	// Move Depth

	public void MoveDepthTo(float targetZ, float time = 0.4f)
	{
		animationQueue += 1;

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", transform.localPosition.z,
				"to", targetZ,
				"time", time,
				"easetype", "easeInOutSine",
				"onupdate", "UpdateMoveDepth",
				"oncomplete", "EndAnimation"
			)
		);
	}

	private void UpdateMoveDepth(float value)
	{
		var t = transform.localPosition;
		t.z = value;
		transform.localPosition = t;
	}

	////////////////////////////////////////////////////////////////////////////
	// Rotate

	public void RotateXTo(float target, float time = 0.4f)
	{
		animationQueue += 1;

		// Starts from rotationVector, which only Awake and this class's rotate updates change.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", GetRotateX(),
				"to", target,
				"time", time,
				"easetype", "easeInOutSine", "onupdate",
				"UpdateRotateX",
				"oncomplete", "EndAnimation"
			)
		);
	}

	public void RotateYTo(float target, float time = 0.4f)
	{
		animationQueue += 1;

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", GetRotateY(),
				"to", target,
				"time", time,
				"easetype", "easeInOutSine", "onupdate",
				"UpdateRotateY",
				"oncomplete", "EndAnimation"
			)
		);
	}

	private float GetRotateX()
	{
		return rotationVector.x;
	}

	private float GetRotateY()
	{
		return rotationVector.y;
	}

	private void UpdateRotateX(float value)
	{
		rotationVector.x = value;
		// Applies the whole stored vector, so a later Y tween keeps the X angle reached here.
		transform.rotation = Quaternion.Euler(rotationVector);
	}

	private void UpdateRotateY(float value)
	{
		rotationVector.y = value;
		transform.rotation = Quaternion.Euler(rotationVector);
	}

	////////////////////////////////////////////////////////////////////////////
	// Scale

	public void ScaleTo(float target, float time = 0.4f)
	{
		animationQueue += 1;

		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", transform.localScale.x,
				"to", target,
				"time", time,
				"easetype", "easeInOutSine",
				"onupdate", "UpdateScale",
				"oncomplete", "EndAnimation"
			)
		);
	}

	private void UpdateScale(float value)
	{
		// Scale starts from x and ends with x and y equal; z is kept.
		var t = transform.localScale;
		t.x = value;
		t.y = value;
		transform.localScale = t;
	}

	protected virtual void Destroy()
	{
		// Counts as one finished animation before the object is destroyed, so it can raise
		// OnEventEndAnimation.
		EndAnimation();

		Destroy(gameObject);
	}

	////////////////////////////////////////////////////////////////////////////
	// Events

	private void EndAnimation()
	{
		animationQueue -= 1;

		// With two tweens running, the first completion leaves 1 and sends nothing; the second
		// leaves 0 and sends the event.
		if (animationQueue <= 0)
		{
			SendEventEndAnimation();
		}
	}

	protected virtual void SendEventEndAnimation()
	{
		if (OnEventEndAnimation != null)
			OnEventEndAnimation();
	}

	public bool GetAnimating()
	{
		return (animationQueue > 0);
	}
}
