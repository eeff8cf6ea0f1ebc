using Spine.Unity;
using UnityEngine;

// Base of the units that move by themselves (AreaMover): holds the unit's skeleton, and takes a
// mover that says it is gone (AreaMover.OnEventRemove, a Fleer at the end of its route) out of the game.
public class SpineEventHandler : MonoBehaviour
{
	protected SkeletonAnimation skeletonAnimation;

	private AreaMover areaMover;
	private bool removing;

	protected virtual void Start()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();

		areaMover = this as AreaMover;

		if (areaMover != null)
		{
			areaMover.OnEventRemove += HandleEventRemove;
		}
	}

	protected virtual void OnDisable()
	{
		if (areaMover != null)
		{
			areaMover.OnEventRemove -= HandleEventRemove;
			areaMover = null;
		}
	}

	private void HandleEventRemove()
	{
		removing = true;
	}

	// after this frame's moves, so none of them looks up a unit that is gone
	private void LateUpdate()
	{
		if (!removing)
		{
			return;
		}

		removing = false;

		Unit unit = GetComponent<Unit>();

		if (unit != null && unit.GetUnitData() != null)
		{
			unit.Kill();
		}
	}
}
