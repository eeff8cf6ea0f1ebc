using UnityEngine;

// Base of the units that move by themselves (AreaMover): takes a mover that
// says it is gone (AreaMover.OnEventRemove, a Fleer at the end of its route) out of the game, and opens
// the Lose menu when a Chaser catches the player (Chaser.OnEventKO).
public class SpineEventHandler : MonoBehaviour
{
	private AreaMover areaMover;
	private Chaser chaser;
	private bool removing;

	protected virtual void Start()
	{
	}

	// subscribed again each time the unit is enabled, as OnDisable lets go
	protected virtual void OnEnable()
	{
		// The handler is the base of the mover classes, so these casts pick up the object's own
		// events.
		areaMover = this as AreaMover;

		if (areaMover != null)
		{
			areaMover.OnEventRemove += HandleEventRemove;
		}

		chaser = this as Chaser;

		if (chaser != null)
		{
			chaser.OnEventKO += HandleEventKO;
		}
	}

	protected virtual void OnDisable()
	{
		if (areaMover != null)
		{
			areaMover.OnEventRemove -= HandleEventRemove;
			areaMover = null;
		}

		if (chaser != null)
		{
			chaser.OnEventKO -= HandleEventKO;
			chaser = null;
		}
	}

	private void HandleEventRemove()
	{
		removing = true;
	}

	private void HandleEventKO()
	{
		// In a scene without a PauseMenuHandler, a catch opens nothing.
		PauseMenuHandler pauseMenuHandler = FindObjectOfType<PauseMenuHandler>();

		if (pauseMenuHandler != null)
		{
			pauseMenuHandler.Lose();
		}
	}

	// after this frame's moves, so none of them looks up a unit that is gone
	private void LateUpdate()
	{
		if (!removing)
		{
			return;
		}

		// The flag is cleared first, so the unit is killed once per remove event.
		removing = false;

		Unit unit = GetComponent<Unit>();

		// Skips units that are missing or whose data is already gone.
		if (unit != null && unit.GetUnitData() != null)
		{
			unit.Kill();
		}
	}
}
