/*
 * Takes an Exp from the unit's UnitData and plays its brows, eyes and mouth animations on the
 * SpineUnit's face tracks. SetSpeechBubble subscribes to a bubble's talk and next events. A talk
 * event switches the mouth between its open and closed animation and can change the expression
 * from the line's emotion. A next event unsubscribes and closes the mouth. Start falls back to
 * neutral only if nothing set an expression first.
 */
using UnityEngine;

// A unit's facial expression (UnitData exps) on its SpineUnit's face tracks; the mouth moves while its speech bubble types.
public class Face : MonoBehaviour
{
	private SpeechBubble speechBubble;
	private SpineUnit spineUnit;
	private Exp exp;
	private bool talking;

	private void Start()
	{
		if (exp == null)
		{
			SetExp(Emotions.NEUTRAL);
		}
	}

	public void SetSpeechBubble(SpeechBubble value)
	{
		ClearSpeechBubble();

		speechBubble = value;

		if (speechBubble != null)
		{
			speechBubble.OnEventTalk += HandleEventTalk;
			speechBubble.OnEventNext += HandleEventNext;
		}
	}

	public void SetExp(string value)
	{
		UnitData unitData = GetUnitData();

		if (unitData == null || unitData.dictExps == null || GetSpineUnit() == null)
		{
			return;
		}

		// An unknown or empty name falls back to neutral; if the unit has no neutral expression
		// either, the face stays as it was.
		if (string.IsNullOrEmpty(value) || !unitData.dictExps.ContainsKey(value))
		{
			value = Emotions.NEUTRAL;
		}

		if (!unitData.dictExps.ContainsKey(value))
		{
			return;
		}

		exp = unitData.dictExps[value];

		spineUnit.SetAnimation("brows_" + exp.brows, true, SpineUnit.TRACK_BROWS);
		spineUnit.SetAnimation("eyes_" + exp.eyes, true, SpineUnit.TRACK_EYES);
		SetMouth();
	}

	private void SetMouth()
	{
		if (exp == null || GetSpineUnit() == null)
		{
			return;
		}

		if (talking)
		{
			spineUnit.SetAnimation("mouth_open_" + exp.mouth, true, SpineUnit.TRACK_MOUTH);
		}
		else
		{
			spineUnit.SetAnimation("mouth_" + exp.mouth, true, SpineUnit.TRACK_MOUTH);
		}
	}

	private void HandleEventTalk(bool value)
	{
		if (value && speechBubble != null && speechBubble.GetDialogue() != null)
		{
			string emotion = speechBubble.GetDialogue().emotion;

			// a neutral line keeps the expression a stage direction gave
			if (!string.IsNullOrEmpty(emotion) && (emotion != Emotions.NEUTRAL || exp == null))
			{
				SetExp(emotion);
			}
		}

		// The flag changes after SetExp, so the SetMouth inside SetExp still uses the old flag,
		// and the SetMouth below gives the open mouth.
		talking = value;
		SetMouth();
	}

	private void HandleEventNext(SpeechBubble value)
	{
		ClearSpeechBubble();
	}

	private void ClearSpeechBubble()
	{
		if (speechBubble != null)
		{
			speechBubble.OnEventTalk -= HandleEventTalk;
			speechBubble.OnEventNext -= HandleEventNext;
		}

		speechBubble = null;

		// The mouth is reset only when it was open, so swapping bubbles while silent leaves the
		// animation alone.
		if (talking)
		{
			talking = false;
			SetMouth();
		}
	}

	private void OnDestroy()
	{
		if (speechBubble != null)
		{
			speechBubble.OnEventTalk -= HandleEventTalk;
			speechBubble.OnEventNext -= HandleEventNext;
		}
	}

	private SpineUnit GetSpineUnit()
	{
		if (spineUnit == null)
		{
			spineUnit = GetComponent<SpineUnit>();
		}

		return spineUnit;
	}

	private UnitData GetUnitData()
	{
		Unit unit = GetComponent<Unit>();

		if (unit == null)
		{
			return null;
		}

		return unit.GetUnitData();
	}
}
