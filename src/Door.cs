/*
 * Handles a door's interaction, its unlocking and an arriving unit's short stay in the doorway.
 * PerformInteraction refuses a locked door and only tells the player about it; for an open door it
 * plays the door sound at a volume that depends on how far the unit is from the player, then
 * raises one of two events depending on whether the unit is the player. ApplyItem unlocks this
 * door and its matching connector in the target area, both in that area's data and in its live
 * Door when loaded. ConnectUnit starts a timer that moves an arriving unit out of the doorway
 * depth.
 */
using System.Collections;
using UnityEngine;

// A connector's door. Locked while it holds an item (the item, used from the inventory, unlocks it).
// Open: its sfx plays; the player fades through (OnEventEnter), other units pass at once (OnEventEntered).
// A unit that came through stands in the doorway (depth 11.9, unseen by sensors) for a moment.
public class Door : Interactable
{
	public delegate void EventEnter(UnitData unitData);
	public event EventEnter OnEventEnter;

	public delegate void EventEntered(UnitData unitData);
	public event EventEntered OnEventEntered;

	public delegate void EventUnlocked();
	public event EventUnlocked OnEventUnlocked;

	public string lockedSfx = "locked";
	public string unlockedSfx = "unlocked";
	public float doorwayTime = 1f;

	/// <summary>
	/// The z a unit has while in the doorway; LeaveDoorway moves only units still at exactly this
	/// depth.
	/// </summary>
	private float doorwayDepth = 11.9f;

	protected override void Awake()
	{
		base.Awake();

		SetIndicatorSprite("door");
	}

	public override bool PerformInteraction(Unit unit)
	{
		if (unit == null || !GetEnabled(unit))
		{
			return false;
		}

		UnitData unitData = unit.GetUnitData();
		// The player is told apart by having a Player component.
		bool isPlayer = unit.GetComponent<Player>() != null;

		if (!GetReady())
		{
			// Other units at a locked door fail silently.
			if (isPlayer)
			{
				PlaySfx(lockedSfx, unit);
				AddAlert("door_locked");
			}

			return false;
		}

		PlaySfx(sfx, unit);

		if (isPlayer)
		{
			if (OnEventEnter != null)
			{
				OnEventEnter(unitData);
			}
		}
		else
		{
			if (OnEventEntered != null)
			{
				OnEventEntered(unitData);
			}
		}

		return true;
	}

	public override void ApplyItem()
	{
		base.ApplyItem();

		Audio.Instance.PlaySFX("Doors/" + unlockedSfx);
		AddAlert("door_unlocked");

		if (OnEventUnlocked != null)
		{
			OnEventUnlocked();
		}

		UnlockOtherSide(GetComponent<Connector>().GetConnectorData());
	}

	// The same door seen from the area it leads to
	private void UnlockOtherSide(ConnectorData connectorData)
	{
		ConnectorData other;
		// The matching connector in the target area has the same id; clearing its item in the area
		// data keeps it unlocked when that area loads later.
		if (AreaManager.Instance.dictAreaData.ContainsKey(connectorData.targetArea) && AreaManager.Instance.dictAreaData[connectorData.targetArea].dictConnectorData.TryGetValue(connectorData.id, out other))
		{
			other.item = string.Empty;
		}

		// When the target area is loaded, its live Door is cleared as well.
		Area area = AreaManager.Instance.GetArea(connectorData.targetArea);
		if (area != null && area.GetConnector(connectorData.id) != null)
		{
			area.GetConnector(connectorData.id).GetComponent<Door>().SetItem(string.Empty);
		}
	}

	// The unit has just come through this door
	public void ConnectUnit(Unit unit)
	{
		if (unit == null)
		{
			return;
		}

		StartCoroutine(LeaveDoorway(unit));
	}

	private IEnumerator LeaveDoorway(Unit unit)
	{
		yield return new WaitForSeconds(doorwayTime);

		// A unit destroyed, or moved off the doorway depth during the wait, is left alone.
		if (unit == null || unit.transform.localPosition.z != doorwayDepth)
		{
			yield break;
		}

		// The new depth grows by 0.3 per child of the parent, e.g. 5 children give 1.5; an enemy
		// sits 1 lower, at 0.5.
		float depth = unit.transform.parent != null ? unit.transform.parent.childCount * 0.3f : 0f;
		UnitData unitData = unit.GetUnitData();

		if (unitData != null && unitData.GetStat("enemy") != null && unitData.GetStat("enemy").b)
		{
			depth -= 1f;
		}

		SpriteUtilities.SetDepth(unit.gameObject, depth);
	}

	private void PlaySfx(string value, Unit unit)
	{
		if (string.IsNullOrEmpty(value))
		{
			return;
		}

		float amplifier = DetermineVolume(unit);

		// A zero volume skips the sound entirely.
		if (amplifier <= 0)
		{
			return;
		}

		Audio.Instance.PlaySFX("Doors/" + value, string.Empty, string.Empty, amplifier, UnitManager.Instance.DeterminePan(unit.gameObject));
	}

	// Doors far from the player are not heard
	private float DetermineVolume(Unit unit)
	{
		Player player = UnitManager.Instance.player;

		// Full volume for the player, or when the unit-to-area lookup is unavailable.
		if (player == null || unit.GetComponent<Player>() != null || AreaManager.Instance.dictUnitDataAreaData == null)
		{
			return 1f;
		}

		AreaData areaData = AreaManager.Instance.GetDictUnitDataAreaData(player.GetComponent<Unit>().GetUnitData());
		AreaData unitAreaData = AreaManager.Instance.GetDictUnitDataAreaData(unit.GetUnitData());

		if (areaData == null || unitAreaData == null)
		{
			return 1f;
		}

		// Volume falls with the length of the route between the two areas: an empty route gives
		// full volume, 1 step 0.6, 2 steps 0.4, and longer routes are silent.
		switch (RouteManager.Instance.DetermineClosestRoute(areaData, unitAreaData, false).Count)
		{
			case 0:
				return 1f;
			case 1:
				return 0.6f;
			case 2:
				return 0.4f;
		}

		return 0f;
	}

	private void AddAlert(string id)
	{
		Alerts alerts = FindObjectOfType<Alerts>();

		// No alert without an Alerts object in the scene or a label for the id.
		if (alerts == null || LabelGlobals.dictLabelData == null || !LabelGlobals.dictLabelData.ContainsKey(id))
		{
			return;
		}

		alerts.AddAlert(LabelGlobals.dictLabelData[id].GetText());
	}
}
