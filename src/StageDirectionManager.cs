/*
 * PerformStageDirection plays the sfx and then looks the id up as a unit. For a unit it applies
 * facing, expression, pose, body state, following and positions. Otherwise it finds a scene object
 * by the id with a capitalised first letter, then as written, and can only move that object. Each
 * running move has one dictionary entry and one count in animationQueue. Ending, replacing or
 * losing a move removes both together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Performs a narrative event's StageDirections on a unit (by id or alias) or else an area object (by name).
// animationQueue counts the moves still running and audioSource is the last sfx: NarrativeManager waits for both.
public class StageDirectionManager : MonoBehaviour
{
	public AudioSource audioSource;
	public int animationQueue;

	public float objectSpeed = 0.2f;

	/// <summary>
	/// Unit moves keep their OnEventMoved handler so it can be unsubscribed. Object moves keep a
	/// move number that tells a coroutine whether it is still current.
	/// </summary>
	private Dictionary<Unit, Unit.EventMoved> dictUnitMoves;
	private Dictionary<GameObject, int> dictObjectMoves;
	private int moveCount;

	private static StageDirectionManager _me;

	public static StageDirectionManager Instance
	{
		get
		{
			if (_me == null)
			{
				_me = FindObjectOfType<StageDirectionManager>();
			}

			if (_me == null)
			{
				GameObject obj = new GameObject();
				obj.name = "StageDirectionManager";
				_me = obj.AddComponent<StageDirectionManager>();
			}

			return _me;
		}
	}

	private void Awake()
	{
		dictUnitMoves = new Dictionary<Unit, Unit.EventMoved>();
		dictObjectMoves = new Dictionary<GameObject, int>();
	}

	// A new event: forget the last sfx; only moves still running are counted
	public void Reset()
	{
		audioSource = null;
		// Recounting from the dictionaries keeps moves from the previous event: with one unit
		// still walking, the new event starts at 1.
		animationQueue = dictUnitMoves.Count + dictObjectMoves.Count;
	}

	public void PerformStageDirection(StageDirection stageDirection)
	{
		if (stageDirection == null || string.IsNullOrEmpty(stageDirection.id))
		{
			return;
		}

		if (!string.IsNullOrEmpty(stageDirection.sfx))
		{
			audioSource = Audio.Instance.PlaySFX(stageDirection.sfx);
		}

		Unit unit = null;

		if (UnitManager.Instance != null)
		{
			unit = UnitManager.Instance.GetUnit(stageDirection.id);
		}

		// A unit id takes precedence over a scene object of the same name.
		if (unit != null)
		{
			PerformUnit(unit, stageDirection);
			return;
		}

		GameObject target = GameObject.Find(UIUtilities.ConvertFirstLetterToUpper(stageDirection.id));

		if (target == null)
		{
			target = GameObject.Find(stageDirection.id);
		}

		if (target == null)
		{
			Debug.LogWarning("Unable to find stage direction target: " + stageDirection.id);
			return;
		}

		PerformObject(target, stageDirection);
	}

	private void PerformUnit(Unit unit, StageDirection stageDirection)
	{
		GameObject go = unit.gameObject;
		SpineUnit spineUnit = go.GetComponent<SpineUnit>();

		if (!string.IsNullOrEmpty(stageDirection.direction))
		{
			SpriteUtilities.SetDirection(go, stageDirection.direction);
		}

		if (!string.IsNullOrEmpty(stageDirection.exp))
		{
			Face face = go.GetComponent<Face>();

			if (face != null)
			{
				face.SetExp(stageDirection.exp);
			}
		}

		if (!string.IsNullOrEmpty(stageDirection.pose) && spineUnit != null)
		{
			string animationName = stageDirection.pose;
			// Pose names go through the unit's pose table; a name not in the table is played
			// directly as an animation name.
			UnitData unitData = unit.GetUnitData();

			if (unitData.dictPoses != null && unitData.dictPoses.ContainsKey(stageDirection.pose))
			{
				animationName = unitData.dictPoses[stageDirection.pose].animation;
			}

			spineUnit.SetAnimation(animationName, true, SpineUnit.TRACK_POSE);
		}

		if (!string.IsNullOrEmpty(stageDirection.state) && spineUnit != null)
		{
			spineUnit.SetAnimation(stageDirection.state, true);
		}

		if (!string.IsNullOrEmpty(stageDirection.follow))
		{
			Unit target = UnitManager.Instance.GetUnit(stageDirection.follow);

			if (target != null)
			{
				unit.AddFollower(target);
			}
		}

		if (stageDirection.unfollow)
		{
			unit.RemoveFollower();
		}

		// instantPosition only places the unit. position also cancels any running move and its
		// TargetMover and sets idle. movePosition starts a walk, so giving position and
		// movePosition places the unit and then walks it.
		if (!DataUtilities.GetVectorNull(stageDirection.instantPosition))
		{
			SetPosition(go, stageDirection.instantPosition);
		}

		if (!DataUtilities.GetVectorNull(stageDirection.position))
		{
			EndUnitMove(unit);
			StopUnit(unit);
			SetPosition(go, stageDirection.position);

			if (spineUnit != null)
			{
				spineUnit.SetAnimation("idle", true);
			}
		}

		if (!DataUtilities.GetVectorNull(stageDirection.movePosition))
		{
			MoveUnit(unit, stageDirection.movePosition);
		}
	}

	private void PerformObject(GameObject go, StageDirection stageDirection)
	{
		if (!DataUtilities.GetVectorNull(stageDirection.instantPosition))
		{
			SetPosition(go, stageDirection.instantPosition);
		}

		if (!DataUtilities.GetVectorNull(stageDirection.position))
		{
			EndObjectMove(go);
			SetPosition(go, stageDirection.position);
		}

		if (!DataUtilities.GetVectorNull(stageDirection.movePosition))
		{
			EndObjectMove(go);
			moveCount++;
			// moveCount numbers each object move. A second move of the same object overwrites the
			// number, so the first coroutine exits at its next check, while animationQueue goes
			// down and then up again, staying at one for that object.
			dictObjectMoves[go] = moveCount;
			animationQueue++;
			StartCoroutine(MoveObject(go, stageDirection.movePosition, moveCount));
		}
	}

	private void SetPosition(GameObject go, Vector2 position)
	{
		float x = go.transform.localPosition.x;
		float y = go.transform.localPosition.y;

		// int.MinValue in a coordinate leaves that axis unchanged, so (int.MinValue, 3) changes
		// only y.
		if (position.x != int.MinValue)
		{
			x = position.x;
		}

		if (position.y != int.MinValue)
		{
			y = position.y;
		}

		SpriteUtilities.SetPosition(go, x, y);
	}

	// ===== Unit moves: the unit's TargetMover walks it there =====

	private void MoveUnit(Unit unit, Vector2 position)
	{
		// A new walk replaces any running one: its handler and count are dropped and its
		// TargetMover is destroyed before the new one is added.
		EndUnitMove(unit);
		StopUnit(unit);

		Unit.EventMoved handler = null;
		handler = delegate
		{
			EndUnitMove(unit);

			if (unit != null && unit.GetComponent<SpineUnit>() != null)
			{
				unit.GetComponent<SpineUnit>().SetAnimation("idle", true);
			}
		};

		// Storing the handler lets EndUnitMove unsubscribe that same delegate whether the unit
		// arrives, is sent elsewhere, or is placed.
		dictUnitMoves[unit] = handler;
		animationQueue++;
		unit.OnEventMoved += handler;

		if (unit.GetComponent<SpineUnit>() != null)
		{
			unit.GetComponent<SpineUnit>().SetAnimation("walk", true);
		}

		unit.AddTargetMover(new Vector3(position.x, position.y, unit.transform.localPosition.z));
	}

	private void StopUnit(Unit unit)
	{
		if (unit.GetComponent<TargetMover>() != null)
		{
			unit.DestroyTargetMover();
		}
	}

	private void EndUnitMove(Unit unit)
	{
		if (!dictUnitMoves.ContainsKey(unit))
		{
			return;
		}

		unit.OnEventMoved -= dictUnitMoves[unit];
		dictUnitMoves.Remove(unit);
		animationQueue--;
	}

	// ===== Area object moves =====

	private IEnumerator MoveObject(GameObject go, Vector2 position, int move)
	{
		// The loop runs while the object exists and this coroutine's move is still current; paused
		// frames skip the step but keep waiting.
		while (go != null && dictObjectMoves.ContainsKey(go) && dictObjectMoves[go] == move)
		{
			if (!StatusGlobals.Instance.GetPaused())
			{
				Vector3 current = go.transform.localPosition;
				float x = Step(current.x, position.x);
				float y = Step(current.y, position.y);

				SpriteUtilities.SetPosition(go, x, y);

				if ((position.x == int.MinValue || x == position.x) && (position.y == int.MinValue || y == position.y))
				{
					break;
				}
			}

			yield return null;
		}

		// Only a coroutine whose move is still current removes the entry and the count; a replaced
		// or ended move has already been removed.
		if (go != null && dictObjectMoves.ContainsKey(go) && dictObjectMoves[go] == move)
		{
			dictObjectMoves.Remove(go);
			animationQueue--;
		}
	}

	private float Step(float value, float target)
	{
		if (target == int.MinValue)
		{
			return value;
		}

		// Steps objectSpeed per unpaused frame without passing the target: from 0 toward 0.5 at
		// 0.2 it gives 0.2, 0.4, 0.5, so the exact arrival check holds.
		if (value < target)
		{
			value += objectSpeed;
			return value > target ? target : value;
		}

		value -= objectSpeed;
		return value < target ? target : value;
	}

	private void EndObjectMove(GameObject go)
	{
		if (!dictObjectMoves.ContainsKey(go))
		{
			return;
		}

		dictObjectMoves.Remove(go);
		animationQueue--;
	}

	private void Update()
	{
		// a unit or object destroyed mid-move (area left, unit killed) no longer holds the narrative
		List<Unit> goneUnits = null;

		// Destroyed objects compare equal to null but stay in the dictionary as keys. They are
		// gathered first and removed after the loop, because a dictionary cannot change while it
		// is being enumerated.
		foreach (Unit unit in dictUnitMoves.Keys)
		{
			if (unit == null)
			{
				if (goneUnits == null)
				{
					goneUnits = new List<Unit>();
				}

				goneUnits.Add(unit);
			}
		}

		if (goneUnits != null)
		{
			foreach (Unit unit in goneUnits)
			{
				dictUnitMoves.Remove(unit);
				animationQueue--;
			}
		}

		List<GameObject> goneObjects = null;

		foreach (GameObject go in dictObjectMoves.Keys)
		{
			if (go == null)
			{
				if (goneObjects == null)
				{
					goneObjects = new List<GameObject>();
				}

				goneObjects.Add(go);
			}
		}

		if (goneObjects != null)
		{
			foreach (GameObject go in goneObjects)
			{
				dictObjectMoves.Remove(go);
				animationQueue--;
			}
		}
	}
}
