/*
 * Interactable that shows the saver indicator; on interaction it only writes a log line and
 * reports success.
 */
using UnityEngine;

public class Saver : Interactable
{
    //===============
    //  Unity
    //===============

    protected override void Awake()
    {
        base.Awake();

        SetIndicatorSprite("saver");
    }

    //==================
    //  Interactable
    //==================

    public override bool PerformInteraction(Unit unit)
	{
        Debug.Log("SAVE");

        return true;
    }
}
