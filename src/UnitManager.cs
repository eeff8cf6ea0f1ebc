/*
 * Loads unit definitions from JSON files, builds unit game objects from them and tracks the
 * created units for lookup. Load fills the definition dictionary once, keyed by id, before
 * SpawnUnit reads it. CreateUnit also depends on AreaManager's areas and unit-to-area mapping, and
 * registers each unit under its object name for GetUnit. DeterminePan turns a unit's horizontal
 * offset from the registered player into a value from -1 to 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class UnitManager : Manager
{
    public string directory = "Prefabs/Units/Human";
    public Dictionary<string, UnitData> dictUnitData;
    public Dictionary<string, Unit> dictUnits;
    public Player player;
    
    private static UnitManager _me;

    public static UnitManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = GameObject.FindObjectOfType<UnitManager>();
            }

            return _me;
        }
    }

    public void SpawnUnit (SpawnData spawnData)
    {
        UnitData unitData = null;

        // An exact id match wins; otherwise the first definition whose alias stat equals the id is
        // used.
        if (dictUnitData.ContainsKey(spawnData.id))
        {
            unitData = dictUnitData[spawnData.id];
        }
        else
        {
            foreach (UnitData candidate in dictUnitData.Values)
            {
                if (candidate.GetStat("alias") == null)
                {
                    continue;
                }
                if(candidate.GetStat("alias").s == spawnData.id)
                {
                    unitData = candidate;
                    break;
                }
            }
        }


        Area area = AreaManager.Instance.dictAreas[spawnData.area];
        GameObject unit = area.CreateUnit(unitData);

        // Update name to match stat
        if (!string.IsNullOrEmpty(spawnData.id))
        {
            unit.name = spawnData.id;
        }

        // Set position
        SpriteUtilities.SetPosition(unit, 0, unitData.GetStat("y").f);
    }

    public GameObject CreateUnit (UnitData unitData)
    {
        // Guarding against not loaded yet
        if (AreaManager.Instance.dictAreas == null)
        {
            return null;
        }


        AreaData areaData = AreaManager.Instance.dictUnitDataAreaData[unitData];
        Area area = AreaManager.Instance.dictAreas[areaData.id];

        GameObject me = SpriteUtilities.CreatePrefab(directory, area.GetUnitsTransform());
        me.name = unitData.GetString(Stats.ID);
        Unit unit = me.AddComponent<Unit>();
        unit.SetUnitData(unitData);

        // Player control, sensor and trailer are attached only outside narrative status.
        if (StatusGlobals.Instance.status != StatusGlobals.NARRATIVE)
        {
            if (unitData.GetBool("player"))
            {
                unit.AddPlayer(1);
                if(CameraManager.Instance != null)
                {
                    CameraManager.Instance.GetFollowCamera().SetFollowTarget(me);
                }
            }
            if (unitData.GetStat("sensor") != null)
            {
                unit.AddSensor();
            }
            if (!string.IsNullOrEmpty(unitData.GetString("trailer")))
            {
                // The trailer target is looked up among units already created, so that unit must
                // be created first.
                unit.AddTrailer(Instance.GetUnit(unitData.GetString("trailer")), 1);
            }
        }

        // The component class name comes from the id, or from the script stat when that is
        // non-empty; it is attached below only if Type.GetType resolves it.
        string scriptClassName = UIUtilities.ConvertFirstLetterToUpper(unitData.GetStat("id").s);
        if (!string.IsNullOrEmpty(unitData.GetStat("script").s))
        {
            scriptClassName = UIUtilities.ConvertFirstLetterToUpper(unitData.GetStat("script").s);
        }

        if(dictUnits == null)
        {
            dictUnits = new Dictionary<string, Unit>();
        }

        // Keyed by the id set as the object name, so a later unit with the same id replaces the
        // earlier one here.
        dictUnits[me.name] = unit;

        // Depth
        int childCount = area.GetUnitsTransform().childCount;
        if (unitData.GetStat("enemy") != null && unitData.GetStat("enemy").b)
        {
            SpriteUtilities.SetDepth(me, -1 + childCount * 0.3f);
        }
        else
        {
            SpriteUtilities.SetDepth(me, childCount * 0.3f);
        }

        if (!unitData.GetStat("nonSpine").b)
        {
            SpineUnit spineUnit = me.AddComponent<SpineUnit>();
            spineUnit.SetUnitData(unitData);
        }

        if (Type.GetType(scriptClassName) != null)
        {
            me.AddComponent(Type.GetType(scriptClassName));
        }

        return me;
    }

    public override void Load ()
    {
        base.Load();

        // Definitions are read only once; later calls just report completion.
        if (dictUnitData != null)
        {
            LoadComplete(true);
            return;
        }

        dictUnitData = new Dictionary<string, UnitData>();

        DirectoryInfo info = new DirectoryInfo(Application.dataPath);
        // Every file under the data path is scanned; those whose name contains units and is not a
        // meta file are read as unit lists.
        FileInfo[] fileInfo = info.GetFiles("*.*", SearchOption.AllDirectories);

        foreach (FileInfo file in fileInfo)
        {
            if (file.Name.Contains("units") && !file.Name.Contains(".meta"))
            {
                // Resources/Data/units.json becomes Data/units: relative to Resources, forward
                // slashes, no extension.
                string path = file.Directory + "\\" + file.Name;
                path = path.Replace("\\", "/");
                path = path.Replace(Application.dataPath + "/Resources/", string.Empty);
                path = path.Replace(".json", string.Empty);

                JSONObject unitJSON = JSONUtilities.LoadJSON(path);
                if (unitJSON["units"] == null)
                {
                    continue;
                }

                foreach (JSONObject unit in unitJSON["units"])
                {
                    UnitData unitData = new UnitData();
                    unitData.Deserialize(unit);
                    // Entries with the same id overwrite each other, so the one read last wins.
                    dictUnitData[unitData.GetString(Stats.ID)] = unitData;
                }
            }
        }

        LoadComplete(true);
    }

    public void SetPlayer (Player value)
    {
        player = value;
    }

    public Unit GetUnit (string unitName)
    {
        if(dictUnits == null)
        {
            return null;
        }

        // Aliases are checked only when no unit has the exact name; null if neither matches.
        if (!dictUnits.ContainsKey(unitName))
        {
            foreach (Unit unit in dictUnits.Values)
            {
                UnitData unitData = unit.GetUnitData();
                if (unitData.GetStat("alias") == null)
                {
                    continue;
                }

                if (unitData.GetStat("alias").s == unitName)
                {
                    return unit;
                }
            }
            return null;
        }
        else
        {
            return dictUnits[unitName];
        }
    }

    public float DeterminePan (GameObject value)
    {
        // Returns 0 when there is no player, the target lacks a Unit or unit data, shares the
        // player's id, or either area is missing.
        if (player == null)
        {
            return 0;
        }

        UnitData unitDataA = player.GetComponent<Unit>().GetUnitData();
        Unit unit = value.GetComponent<Unit>();
        if (unit == null)
        {
            return 0;
        }

        UnitData unitDataB = unit.GetUnitData();

        if (unitDataB == null)
        {
            return 0;
        }

        if (unitDataB.GetString("id") == unitDataA.GetString("id"))
        {
            return 0;
        }

        // Area data
        AreaData areaDataA = AreaManager.Instance.dictUnitDataAreaData[unitDataA];
        AreaData areaDataB = AreaManager.Instance.dictUnitDataAreaData[unitDataB];

        if (areaDataA == null || areaDataB == null)
        {
            return 0;
        }

        Area areaA = AreaManager.Instance.dictAreas[areaDataA.id];
        Area areaB = AreaManager.Instance.dictAreas[areaDataB.id];

        if (areaA == null || areaB == null)
        {
            return 0;
        }
        // Lets also get the area bounds to help modify the intensity of panning
        float boundsX = 0;

        // The larger x bound of the two areas sets the scale; a non-positive bound gives 0.
        if (areaA.GetBounds().x > areaB.GetBounds().x)
        {
            boundsX = areaA.GetBounds().x;
        }
        else
        {
            boundsX = areaB.GetBounds().x;
        }

        if (boundsX <= 0)
        {
            return 0;
        }

        // Measuring pan between units
        float distanceBetween = SpriteUtilities.GetDistance(unit.gameObject, player.gameObject);
        // Distance is divided by a quarter of the bounds: 2.5 apart with bounds 20 gives 2.5 / 10
        // * 2 = 0.5, then clamped to 0..1.
        float distance = distanceBetween / (boundsX / 2) * 2;

        if (distance < 0)
        {
            distance = 0;
        }
        if (distance > 1)
        {
            distance = 1;
        }

        // Negative when the unit is left of the player, so the result spans -1 to 1.
        if (unit.transform.localPosition.x < player.transform.localPosition.x)
        {
            distance *= -1;
        }

        return distance;

    }

}
