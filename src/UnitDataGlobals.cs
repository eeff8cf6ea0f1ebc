/*
 * Globals component holding a static unit data dictionary; Instance finds the scene's component on
 * first access and caches it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitDataGlobals : Globals
{
    [HideInInspector]
    public static Dictionary<string, UnitData> dictUnitData;
    
    private static UnitDataGlobals _me;

    public static UnitDataGlobals Instance
    {
        get
        {
            if(_me == null)
            {
                _me = GameObject.FindObjectOfType<UnitDataGlobals>();
            }
            
            return _me;
        }
    }
}
