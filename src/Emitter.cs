/*
 * Counts FixedUpdate steps while the unit's SpineUnit reports walking or running, and raises
 * OnEventEmit once every interval steps with runDecibel or walkDecibel to match the current state.
 * Any other state resets the count, and a pause leaves the count untouched.
 */
using UnityEngine;

// A unit's noise: while the unit walks or runs it emits now and then; Decibel listens to its target's Emitter.
public class Emitter : MonoBehaviour
{
	public delegate void EventEmit(int decibel, bool max = false);
	public event EventEmit OnEventEmit;

	public delegate void EventDestroy();
	public event EventDestroy OnEventDestroy;

	public int walkDecibel = 20;
	public int runDecibel = 40;
	public int interval = 15;

	private int count;
	private SpineUnit spineUnit;

	private void FixedUpdate()
	{
		if (StatusGlobals.Instance.GetPaused())
		{
			return;
		}

		if (spineUnit == null)
		{
			spineUnit = GetComponent<SpineUnit>();

			if (spineUnit == null)
			{
				return;
			}
		}

		string moverState = spineUnit.GetMoverState();

		if (moverState != MoverStates.WALK && moverState != MoverStates.RUN)
		{
			count = 0;
			return;
		}

		count++;

		// With interval 15, a unit that starts running emits on its fifteenth moving step;
		// switching between walk and run keeps the count going.
		if (count < interval)
		{
			return;
		}

		count = 0;

		if (moverState == MoverStates.RUN)
		{
			Emit(runDecibel);
		}
		else
		{
			Emit(walkDecibel);
		}
	}

	public void Emit(int decibel, bool max = false)
	{
		if (OnEventEmit != null)
		{
			OnEventEmit(decibel, max);
		}
	}

	private void OnDestroy()
	{
		if (OnEventDestroy != null)
		{
			OnEventDestroy();
		}
	}
}
