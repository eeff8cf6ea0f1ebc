/*
 * Owns the per-unit tables that interactables fill on contact. On a frame where Fire1 is released
 * it runs the player's recorded interaction, and an item takes precedence over another
 * interactable. Input is blocked while the game is paused and for 0.2 seconds after it resumes, so
 * the press that ends a pause isn't also taken as an interaction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InteractableManager : Manager
{
    public Dictionary<UnitData, Interactable> dictUnitInteractable;
    public Dictionary<UnitData, Interactable> dictUnitItem;

    private bool blocked;
    private bool unblocking;

    public static InteractableManager Instance
	{
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<InteractableManager>();

				// The tables are created only on the first lookup through Instance, so code that
				// reads the fields before that sees null.
				_me.dictUnitInteractable = new Dictionary<UnitData, Interactable>();
				_me.dictUnitItem = new Dictionary<UnitData, Interactable>();
			}

            return _me;
        }
    }
    private static InteractableManager _me;

    public override void Load()
	{
        base.Load();

        LoadComplete(true);
    }

    private IEnumerator DelayUnblock()
	{
        yield return new WaitForSeconds(0.2f);

        unblocking = false;
        blocked = false;
    }

    //==========
    //  Flow
    //==========

    private void LateUpdate()
	{
        if (!blocked && StatusGlobals.Instance.GetPaused())
		{
            blocked = true;
        }

        // The unblocking flag lets only one delay coroutine start per pause; if the game pauses
        // again during the delay, the coroutine still clears blocked and the next frame blocks
        // again.
        if (blocked && !unblocking && !StatusGlobals.Instance.GetPaused())
		{
            unblocking = true;

            StartCoroutine(DelayUnblock());
        }

        if (blocked)
        {
            return;
        }

        if (AreaManager.Instance.exiting)
        {
            return;
        }

        if (Input.GetButtonUp("Fire1"))
        {
            Player player;

            player = UnitManager.Instance.player;

            if (player == null)
            {
                return;
            }

            Unit unit;

            unit = player.gameObject.GetComponent<Unit>();
            
            if (unit == null)
            {
                return;
            }

            UnitData unitData;

            unitData = unit.GetUnitData();

            if (unitData == null)
            {
                return;
            }

            if (dictUnitItem != null && dictUnitItem.ContainsKey(unitData) && dictUnitItem[unitData] != null)
            {
                dictUnitItem[unitData].PerformInteraction(unit);
            }
            else if (dictUnitInteractable != null && dictUnitInteractable.ContainsKey(unitData) && dictUnitInteractable[unitData] != null)
            {
                dictUnitInteractable[unitData].PerformInteraction(unit);
            }
        }
    }
}
