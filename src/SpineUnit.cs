using UnityEngine;

// A unit's Spine animations. Track 0: body state (idle, walk, sneak, run...), tracks 1-3: face (brows, eyes, mouth), track 4: pose.
// Units moved by input (Player, Trailer) are animated from their movement; GetMoverState says how the unit moves now.
public class SpineUnit : Spiner
{
	public const int TRACK_BROWS = 1;
	public const int TRACK_EYES = 2;
	public const int TRACK_MOUTH = 3;
	public const int TRACK_POSE = 4;

	private string moverState = "idle";
	private Vector3 lastPosition;

	protected override void Awake()
	{
		base.Awake();

		lastPosition = transform.localPosition;
	}

	public void SetUnitData(UnitData value)
	{
		SetAnimation("idle", true);
	}

	// Plays the animation even when it is the one playing on that track
	public void ForceAnimation(string animationName, bool loop = true, int track = 0)
	{
		SetAnimation(animationName, loop, track, true);
	}

	public void DestroyShadowLight()
	{
		Transform shadowLight = transform.Find("ShadowLight");

		if (shadowLight != null)
		{
			Destroy(shadowLight.gameObject);
		}
	}

	public string GetMoverState()
	{
		return moverState;
	}

	private void LateUpdate()
	{
		Vector3 position = transform.localPosition;
		bool moved = position.x != lastPosition.x || position.y != lastPosition.y;

		lastPosition = position;

		Mover mover = GetComponent<Mover>();

		if (!moved)
		{
			moverState = "idle";
		}
		else if (mover != null && !string.IsNullOrEmpty(mover.GetMoverState()))
		{
			moverState = mover.GetMoverState();
		}
		else
		{
			moverState = MoverStates.WALK;
		}

		if (GetComponent<Player>() != null || GetComponent<Trailer>() != null)
		{
			SetAnimation(moverState, true);
		}
	}
}
