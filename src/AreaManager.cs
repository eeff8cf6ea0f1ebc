/*
 * Tracks the areas of the loaded sector. SetUp reads the sector's JSON into AreaData entries,
 * checks each area prefab once against its connector data, and builds the areas that start with
 * units. Area objects are created lazily through SetAreaData and cached in dictAreas by id, while
 * dictUnitDataAreaData records which area each unit is in. A player crossing a connector goes
 * through Enter, which blocks the player and starts a fader; HandleEventEndAnimation then either
 * loads the End scene for a sector connector or calls PerformConnectToArea, which moves the unit
 * and its trailing units into the target area. Other units skip the fade and move at once through
 * ConnectToArea.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaManager : Manager
{

    private Transform areasTransform;
    /// <summary>
    /// Live Area objects by area id. An entry set to null marks an area that was destroyed, and
    /// SetAreaData rebuilds it when needed. The dictionary stays null until SetAreaData first
    /// creates it.
    /// </summary>
    public Dictionary<string, Area> dictAreas;
    public Dictionary<string, AreaData> dictAreaData;
    /// <summary>
    /// The area each unit was last placed in, keyed by the unit's data object.
    /// SetDictUnitDataAreaData writes it, and PerformConnectToArea reads it to find the area being
    /// left.
    /// </summary>
    public Dictionary<UnitData, AreaData> dictUnitDataAreaData;
    /// <summary>
    /// Set once CheckAreas has run, so later SetUp calls skip the prefab check.
    /// </summary>
    public bool areasChecked;
    /// <summary>
    /// Set by Enter when the player uses a connector that leads to another sector.
    /// </summary>
    public bool exiting;
    /// <summary>
    /// Sector file name read by SetUp. Because it is static, it survives scene loads and can be set
    /// before the scene that runs SetUp starts.
    /// </summary>
    public static string sectorToLoad;

    private UIAnimator fader;
    private float fadeTime = 0.3f;
    /// <summary>
    /// Fade length in seconds for leaving the sector, compared with fadeTime for moves between
    /// areas.
    /// </summary>
    private float sectorFadeTime = 3;
    private static AreaManager _me;

    /// <summary>
    /// Unit and connector waiting for the fade-in to finish. Enter sets them, and they are cleared
    /// once the move has been performed.
    /// </summary>
    private UnitData connectUnitData;
    private ConnectorData connectConnectorData;

    public static AreaManager Instance
    {
        get
        {
            if (_me == null) {
                _me = FindObjectOfType<AreaManager>();
            }
            return _me;
        }
    }

    public override void Load()
    {
        base.Load();
        LoadComplete();
    }
    
    /// <summary>
    /// Instantiates each area prefab for a moment and logs every connector in the data whose id the
    /// prefab's Area has no match for. It then destroys the instance.
    /// </summary>
    private void CheckAreas()
    {
        foreach (var value in dictAreaData.Values) {
            GameObject areaPrefab = CreateAreaPrefab(value);

            Area area = areaPrefab.AddComponent<Area>();
            area.SetAreaData(value, true);

            List<Connector> currentConnectors = area.GetConnectors();
            foreach (var connector in value.dictConnectorData.Values) {
                bool foundConnector = false;
                foreach (var currentConnector in currentConnectors) {
                    if (currentConnector.GetConnectorData().id == connector.id) {
                        foundConnector = true;
                        break;
                    }
                }
                if (!foundConnector) {
                    Debug.LogWarning("Unable to find connector: " + connector.id);
                }
            }

            Destroy(area.gameObject);
        }
        areasChecked = true;
    }

    public void SetAreasTransform(Transform transform)
    {
        areasTransform = transform;
    }

    // Helpers

    public void SetDictUnitDataAreaData(UnitData unitData, AreaData areaData)
    {
        if (dictUnitDataAreaData == null) {
            dictUnitDataAreaData = new Dictionary<UnitData, AreaData>();
        }
        // Overwrites any earlier area, so the map holds only the latest area for each unit. A
        // player entering an area also switches to that area's music list.
        dictUnitDataAreaData[unitData] = areaData;
        if (unitData.GetStat("player") != null && unitData.GetStat("player").b) {
            Audio.Instance.PlayMusicList(areaData.music);
        }
    }

    public AreaData GetDictUnitDataAreaData(UnitData unitData)
    {
        // The dictionary is created by the first SetDictUnitDataAreaData call, so this lookup
        // needs one to have happened.
        if (!dictUnitDataAreaData.ContainsKey(unitData)) {
            return null;
        }
        return dictUnitDataAreaData[unitData];
    }

    public void SetUp()
    {
        // Rebuilds the area data from scratch on each call, while dictAreas keeps whatever areas
        // already exist.
        dictAreaData = new Dictionary<string, AreaData>();

        // Falls back to the clock tower sector when no sector was requested.
        if (string.IsNullOrEmpty(sectorToLoad)) {
            sectorToLoad = "sectors_clock_tower";
        }

        JSONObject jsonData = JSONUtilities.LoadJSON("Data/Sectors/" + sectorToLoad);
        // Every area in the file is tagged with the file's sector name. RouteManager compares
        // these names to tell sectors apart.
        string sector = jsonData["sector"].str;
        foreach (JSONObject j in jsonData["areas"]) {
            AreaData ad = new AreaData();
            ad.Deserialize(j);
            ad.sector = sector;
            // A later area with the same id replaces an earlier one.
            dictAreaData[ad.id] = ad;
        }

        if (!areasChecked) {
            CheckAreas();
        }

        foreach (var ad in dictAreaData.Values) {
            // Only areas that list starting units are built now. The others are built on first
            // entry by PerformConnectToArea.
            if (ad.areaUnitDataList.Count > 0) {
                SetAreaData(ad);
                foreach (var aud in ad.areaUnitDataList) {
                    // Units that UnitManager doesn't know are skipped. The rest are placed at the
                    // x from the area data and the y from their own stat.
                    if (!UnitManager.Instance.dictUnits.ContainsKey(aud.name)) {
                        continue;
                    }
                    GameObject unit = UnitManager.Instance.dictUnits[aud.name].gameObject;
                    SpriteUtilities.SetPosition(unit, aud.posX,
                        UnitManager.Instance.dictUnitData[aud.name].GetStat("y").f);
                }
            }
        }

    }

    private void HandleEventEndAnimation()
    {
        if (fader == null) {
            return;
        }

        // An alpha of 1 is taken as the end of the fade-in started by Enter. Any other value is
        // taken as the end of the fade-out, which unsubscribes from the fader and removes it.
        if (fader.GetAlpha() == 1) {

            bool isPlayer = connectUnitData.GetStat("player") != null && connectUnitData.GetStat("player").b;
            // A player using a connector that has a sector set goes to the End scene instead of
            // moving to an area.
            if (isPlayer && !string.IsNullOrEmpty(connectConnectorData.sector)) {
                SceneManager.LoadScene("End");
            } else {
                // The fade-out starts before the move. The pending pair is cleared afterwards so
                // that the next Enter starts fresh.
                fader.FadeOut(fadeTime, false);
                PerformConnectToArea(connectUnitData, connectConnectorData);
                connectUnitData = null;
                connectConnectorData = null;
            }
        } else {
            fader.OnEventEndAnimation -= HandleEventEndAnimation;
            Destroy(fader.gameObject);
        }
    }

    public void Enter(UnitData unitData, ConnectorData connectorData)
    {
        // Only the player fades, and calls for other units do nothing here.
        if (unitData.GetStat("player") != null && unitData.GetStat("player").b) {
            // An empty sector on the connector means a move inside the sector. A non-empty one
            // leaves the sector: music fades, the fader turns white and the longer sectorFadeTime
            // is used.
            bool isAreaTransition = string.IsNullOrEmpty(connectorData.sector);

            UnitManager.Instance.player.blocked = true;

            // The pair is stored because the move happens later, in HandleEventEndAnimation.
            connectUnitData = unitData;
            connectConnectorData = connectorData;

            fader = UIUtilities.CreatePrefab("Prefabs/UI/Fader", IMSceneManager.Instance.GetCanvas()).AddComponent<UIAnimator>();
            if (!isAreaTransition) {
                Audio.Instance.FadeMusic();
                fader.GetComponent<UnityEngine.UI.Image>().color = Color.white;
                exiting = true;
            }

            fader.OnEventEndAnimation += HandleEventEndAnimation;
            // The fader is drawn above the other canvas children so that the fade covers them.
            fader.transform.SetAsLastSibling();
            if (isAreaTransition) {
                fader.FadeIn(fadeTime, true);
            } else {
                fader.FadeIn(sectorFadeTime, true);
            }
        }
    }

    public void ConnectToArea(UnitData unitData, ConnectorData connectorData)
    {
        // The player is left out here because its move waits for the fade that Enter drives.
        if (unitData.GetStat("player") == null || !unitData.GetStat("player").b) {
            PerformConnectToArea(unitData, connectorData);
        }
    }

    public Area GetArea(string id)
    {
        // dictAreas is null until the first SetAreaData call, so this lookup needs at least one
        // area to have been built.
        if (!dictAreas.ContainsKey(id)) {
            return null;
        }
        return dictAreas[id];
    }

    public void PerformConnectToArea(UnitData unitData, ConnectorData connectorData)
    {
        // Nothing happens before SetUp has loaded area data, or when the connector points at an
        // unknown area.
        if (dictAreaData == null) {
            return;
        }

        if (!dictAreaData.ContainsKey(connectorData.targetArea)) {
            return;
        }

        Area previousArea = null;

        // Get all units to move out of area
        List<Unit> leavingAreaUnits = null;
        List<Unit> removeAreaUnits = new List<Unit>();
        List<UnitData> movingAreaUnitDataList = new List<UnitData>();
        AreaData previousAreaData = null;
        // The area being left is found through the unit's last recorded area. It stays null for a
        // unit that has no recorded area or whose area object is gone.
        if (dictUnitDataAreaData != null && dictUnitDataAreaData.ContainsKey(unitData)){
            previousAreaData = dictUnitDataAreaData[unitData];
            if (previousAreaData != null && dictAreas != null &&  dictAreas.ContainsKey(previousAreaData.id)) {
                previousArea = dictAreas[previousAreaData.id];
            }
        }
        if (previousArea != null) {
            leavingAreaUnits = previousArea.GetUnits();
            foreach (var leavingUnit in leavingAreaUnits) {
                UnitData leavingUnitData = leavingUnit.GetUnitData();
                if (leavingUnitData == null) {
                    continue;
                }
                // The moving unit itself is taken out of the old area, along with every unit whose
                // trailer string equals its ID. Those trailing units are also moved along.
                if (leavingUnitData == unitData) {
                    removeAreaUnits.Add(leavingUnit);
                } else if (leavingUnitData.GetString("trailer") == unitData.GetString(Stats.ID)){
                    movingAreaUnitDataList.Add(leavingUnitData);
                    removeAreaUnits.Add(leavingUnit);
                }
            }
        }

        // Get area (create if needed)
        Area area = null;
        // A missing or nulled entry means the target area is rebuilt from its data.
        if (dictAreas.ContainsKey(connectorData.targetArea) && dictAreas[connectorData.targetArea] != null) {
            area = dictAreas[connectorData.targetArea];
        } else {
            area = SetAreaData(dictAreaData[connectorData.targetArea]);
        }

        // Get facing direction from the first unit of the previous area
        float direction = 1;
        // The facing is copied from the x scale of the first unit listed in the old area, which
        // need not be the moving unit. With no previous area, every moved unit faces +1.
        if (leavingAreaUnits != null && leavingAreaUnits.Count > 0) {
            direction = leavingAreaUnits[0].transform.localScale.x;
        }

        // Move into target area (including trailing units)
        Unit unit = MoveUnit(area, unitData, connectorData, direction);
        foreach (var movingAreaUnitData in movingAreaUnitDataList) {
            MoveUnit(area, movingAreaUnitData, connectorData, direction);
        }
        // Only the main unit is handed to the target connector. Trailing units are just placed at
        // its x.
        area.GetConnector(connectorData.id).GetComponent<Connector>().ConnectUnit(unit);

        // Remove moved units from previous area
        if (leavingAreaUnits != null) {
            foreach (var removeAreaUnit in removeAreaUnits) {
                previousArea.RemoveUnit(removeAreaUnit);
            }

            // The old area is destroyed only when the list from GetUnits is empty at this point
            // and the area isn't locked. Its slot is set to null rather than removed, so
            // SetAreaData can rebuild it later.
            if (previousAreaData != null && previousArea != null && leavingAreaUnits.Count == 0 && !previousArea.locked) {
                dictAreas[previousAreaData.id] = null;
                Destroy(previousArea.gameObject);
            }
        }

    }

    public void DestroyArea(Area area)
    {
        // Iterates over a copy so that removing units doesn't alter the list being enumerated.
        List<Unit> units = new List<Unit>(area.GetUnits());
        foreach (var unit in units) {
            area.RemoveUnit(unit);
        }
        Destroy(area.gameObject);
    }

    /// <summary>
    /// Builds a unit for the data in the target area at the connector's local x and the unit's y
    /// stat. It then sets the facing through the x scale and puts the unit at depth 11.9.
    /// </summary>
    private Unit MoveUnit(Area area, UnitData unitData, ConnectorData connectorData, float direction = 1)
    {
        GameObject unit = area.CreateUnit(unitData);
        float posX = area.GetConnector(connectorData.id).transform.localPosition.x;
        SpriteUtilities.SetPosition(unit, posX, unitData.GetStat("y").f);
        SpriteUtilities.SetScale(unit, direction, unit.transform.localScale.y);
        SpriteUtilities.SetDepth(unit, 11.9f);
        return unit.GetComponent<Unit>();
    }

    public Area SetAreaData(AreaData value)
    {
        if (dictAreas == null) {
            dictAreas = new Dictionary<string, Area>();
        }

        // Already Exists, return
        if (dictAreas.ContainsKey(value.id) && dictAreas[value.id] != null) {
            // An existing live area is returned as it is, so repeated calls don't create
            // duplicates.
            return dictAreas[value.id];
        }
        
        GameObject prefab = CreateAreaPrefab(value);

        // The instance is named after the area id, even when the prefab was chosen by the area's
        // name.
        prefab.name = value.id;
        Area area = prefab.AddComponent<Area>();
        dictAreas[value.id] = area;

        area.SetAreaData(value, false);

        return area;
    }

    private GameObject CreateAreaPrefab(AreaData value)
    {
        string id = value.id;
        // A non-empty name selects the prefab, so several area ids can share one prefab. Otherwise
        // the id selects it.
        if (!string.IsNullOrEmpty(value.name)) {
            id = value.name;
        }

        GameObject prefab = SpriteUtilities.CreatePrefab("Prefabs/Areas/" + id, areasTransform);
        
        return prefab;
    }

    public AreaData GetUnitAreaData(string id)
    {
        // Returns null when no unit has been placed yet, when UnitManager doesn't know the id, or
        // when the unit has no recorded area.
        if (dictUnitDataAreaData == null) {
            return null;
        }
        Unit unit = UnitManager.Instance.GetUnit(id);
        if (unit == null) {
            return null;
        }
        UnitData unitData = unit.GetUnitData();
        if (dictUnitDataAreaData.ContainsKey(unitData)) {
            return dictUnitDataAreaData[unitData];
        }
        return null;
    }

}
