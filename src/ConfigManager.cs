/*
 * Builds and persists the shared config dictionary in ConfigGlobals.dictConfigs. Load does the
 * work only while that dictionary is null: CreateData fills defaults from every concrete Configs
 * subclass and overrides them with the Resources JSON at uri, then the save file under
 * persistentDataPath is applied on top. Every layer goes through SetConfig, so the first object
 * stored for a name stays in the dictionary and later layers only overwrite its values. Save
 * writes the current values back in the same JSON shape.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using UnityEngine;

/*
Defaults: Resources "Data/configs" and every Configs subclass (UIConfigs...).
Data and save file (<persistentDataPath>/configs.json) shape:
{ "configs": [ { "name": "masterVolume", "f": 1 } ] }
*/
public class ConfigManager : Manager
{
    public string uri = "Data/configs";
    public string fileName = "configs";

    private static ConfigManager _me;

    public static ConfigManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<ConfigManager>();
            }

            if (_me == null)
            {
                GameObject go = new GameObject();
                go.name = "ConfigManager";
                _me = go.AddComponent<ConfigManager>();
            }

            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        // HACK: Created as a static class variable.
        if (ConfigGlobals.dictConfigs != null)
        {
            LoadComplete();
            return;
        }

        CreateData();

        string path = GetPath();
        if (File.Exists(path))
        {
            ReadConfigs(new JSONObject(File.ReadAllText(path)));
        }

        LoadComplete();
    }

    // Sets every config to its default value.
    public void CreateData()
    {
        if (ConfigGlobals.dictConfigs == null)
        {
            ConfigGlobals.dictConfigs = new Dictionary<string, CoreData>();
        }

        // Reflection over the assembly holding Configs; each concrete subclass needs a public
        // parameterless constructor for Activator.
        foreach (Type type in typeof(Configs).Assembly.GetTypes())
        {
            if (!type.IsSubclassOf(typeof(Configs)) || type.IsAbstract)
            {
                continue;
            }

            Configs configs = (Configs)Activator.CreateInstance(type);
            foreach (CoreData coreData in configs.GetConfigs())
            {
                SetConfig(coreData);
            }
        }

        // Resources data comes after the code defaults, so it overrides them.
        ReadConfigs(JSONUtilities.LoadJSON(uri));
    }

    private void ReadConfigs(JSONObject json)
    {
        if (json == null || json["configs"] == null)
        {
            return;
        }

        foreach (JSONObject item in json["configs"])
        {
            CoreData coreData = new CoreData();
            coreData.Deserialize(item);

            // Entries without a name are dropped.
            if (!string.IsNullOrEmpty(coreData.name))
            {
                SetConfig(coreData);
            }
        }
    }

    // Copies the values into the held config, so that references to it stay valid.
    private void SetConfig(CoreData value)
    {
        // A new name stores the given object itself.
        if (!ConfigGlobals.dictConfigs.ContainsKey(value.name))
        {
            ConfigGlobals.dictConfigs[value.name] = value;
            return;
        }

        CoreData coreData = ConfigGlobals.dictConfigs[value.name];
        // Only s, f and b are copied; x, y, z and l from a later layer are not.
        coreData.s = value.s;
        coreData.f = value.f;
        coreData.b = value.b;
    }

    public void Save()
    {
        if (ConfigGlobals.dictConfigs == null)
        {
            return;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("{ \"configs\": [");

        bool first = true;
        foreach (CoreData coreData in ConfigGlobals.dictConfigs.Values)
        {
            builder.Append(first ? "\n" : ",\n");
            // The "R" format and InvariantCulture keep f exact and with a decimal point under any
            // locale, e.g. 0.75 is written as 0.75.
            builder.Append("  { \"name\": \"" + SaveLoadManager.EscapeJSON(coreData.name) + "\", \"f\": " + coreData.f.ToString("R", CultureInfo.InvariantCulture));
            // s is written only when non-empty and b only when true; on reading, the missing keys
            // fall back to an empty string and false.
            if (!string.IsNullOrEmpty(coreData.s))
            {
                builder.Append(", \"s\": \"" + SaveLoadManager.EscapeJSON(coreData.s) + "\"");
            }
            if (coreData.b)
            {
                builder.Append(", \"b\": true");
            }
            builder.Append(" }");
            first = false;
        }

        builder.Append("\n] }\n");

        // The folder may not exist yet, so it is created before writing.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(GetPath(), builder.ToString());
    }

    private string GetPath()
    {
        return Application.persistentDataPath + "/" + fileName + ".json";
    }
}
