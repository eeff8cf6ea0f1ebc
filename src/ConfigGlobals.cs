/*
 * Holds the shared config dictionary and hands out configs by name.
 */
using System.Collections.Generic;

using UnityEngine;

public class ConfigGlobals : Globals
{
    [HideInInspector]
    public static Dictionary<string, CoreData> dictConfigs;

    private static ConfigGlobals _me;

    public static new ConfigGlobals Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<ConfigGlobals>();
            }

            return _me;
        }
    }

    public CoreData GetConfig(string name)
    {
        // The first lookup triggers the load; an unknown name then gets a new zeroed CoreData
        // stored in the dictionary, so later lookups and Save see that same object.
        if (dictConfigs == null)
        {
            ConfigManager.Instance.Load();
        }

        if (!dictConfigs.ContainsKey(name))
        {
            CoreData coreData = new CoreData();
            coreData.name = name;
            dictConfigs[name] = coreData;
        }

        return dictConfigs[name];
    }
}
