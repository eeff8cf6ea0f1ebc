/*
 * Keeps the label dictionary in a static field, so it persists beyond any one instance, and finds
 * the scene's LabelGlobals object, which is null when none exists.
 */
using System.Collections.Generic;

using UnityEngine;

public class LabelGlobals : Globals
{
    [HideInInspector]
    public static Dictionary<string, LabelData> dictLabelData;

    private static LabelGlobals _me;

    public static new LabelGlobals Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<LabelGlobals>();
            }

            if (_me == null)
            {
                return null;
            }

            return _me;
        }
    }
}
