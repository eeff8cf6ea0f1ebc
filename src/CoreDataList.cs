/*
 * Keeps an object's stats in a dictionary by name and reads them through typed getters.
 * Deserialize rebuilds the dictionary from a JSON array, skipping elements without a name and
 * letting a later duplicate replace an earlier one. The getters return 0, false or an empty string
 * for unknown names instead of failing.
 */
using System.Collections.Generic;

using UnityEngine;

/*
JSON example data: an array of stats (see CoreData), e.g. a unit:
[
    { "name": "id", "s": "clea" },
    { "name": "speed", "f": 2.5 },
    { "name": "player", "b": true },
    { "name": "poses", "poses": [ { "name": "idle" } ] }
]
Elements without a name (or "n") are skipped as stats; subclasses read them (UnitData: poses, exps).
*/
public class CoreDataList
{
    public Dictionary<string, CoreData> dictStats;

    public virtual void Deserialize(JSONObject jsonObject)
    {
        // Reset before the null check, so a null array leaves an empty dictionary instead of the
        // old stats.
        dictStats = new Dictionary<string, CoreData>();

        if (jsonObject == null)
        {
            return;
        }

        foreach (JSONObject obj in jsonObject)
        {
            CoreData coreData = new CoreData();
            coreData.Deserialize(obj);

            if (string.IsNullOrEmpty(coreData.name))
            {
                continue;
            }

            dictStats[coreData.name] = coreData;
        }
    }

    public CoreData GetStat(string name)
    {
        // Null for a missing dictionary, a null name or an unknown name.
        if (dictStats == null || name == null || !dictStats.ContainsKey(name))
        {
            return null;
        }

        return dictStats[name];
    }

    public CoreData CreateCoreData(string name)
    {
        if (dictStats == null)
        {
            dictStats = new Dictionary<string, CoreData>();
        }

        CoreData coreData = new CoreData();
        coreData.name = name;
        // Replaces any stat already held under that name.
        dictStats[name] = coreData;

        return coreData;
    }

    public string GetString(string name)
    {
        CoreData coreData = GetStat(name);
        if (coreData == null || coreData.s == null)
        {
            return string.Empty;
        }

        return coreData.s;
    }

    public int GetInt(string name)
    {
        CoreData coreData = GetStat(name);
        if (coreData == null)
        {
            return 0;
        }

        // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
        return (int)coreData.f;
    }

    public float GetFloat(string name)
    {
        CoreData coreData = GetStat(name);
        if (coreData == null)
        {
            return 0;
        }

        return coreData.f;
    }

    public bool GetBool(string name)
    {
        CoreData coreData = GetStat(name);
        if (coreData == null)
        {
            return false;
        }

        return coreData.b;
    }

    /// <summary>
    /// Unlike the other getters, this adds a stat for an unknown name and returns the stat's own
    /// list, so changing the result changes the stored stats.
    /// </summary>
    public List<string> GetList(string name)
    {
        CoreData coreData = GetStat(name);
        if (coreData == null)
        {
            coreData = CreateCoreData(name);
        }

        if (coreData.l == null)
        {
            coreData.l = new List<string>();
        }

        return coreData.l;
    }
}
