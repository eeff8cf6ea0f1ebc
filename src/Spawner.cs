/*
 * When a Player collides with this unit, it places other units into given areas through given
 * connectors and then kills itself. It also plays sound effects whose volume depends on how far
 * away the spawned units land. The spawnUnits, spawnAreas and spawnConnectors stats are parallel
 * lists read by the same index.
 */
using System;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    private UnitData unitData;
    private GameObject spawnedUnit;
    private void Awake()
    {
        this.unitData = base.GetComponent<Unit>().GetUnitData();
    }

    private void Spawn()
    {
        // The loop stops at the first unit that already exists, or whose unit, area or connector
        // entry cannot be found; later entries are then not spawned.
        for (int i = 0; i < this.unitData.GetStat("spawnUnits").l.Count; i++)
        {
            string key = this.unitData.GetStat("spawnUnits").l[i];
            if (UnitManager.Instance.dictUnits != null && UnitManager.Instance.dictUnits.ContainsKey(key))
            {
                break;
            }
            if (!UnitManager.Instance.dictUnitData.ContainsKey(key))
            {
                break;
            }
            UnitData spawnUnitData = UnitManager.Instance.dictUnitData[key];
            if (!AreaManager.Instance.dictAreaData.ContainsKey(this.unitData.GetStat("spawnAreas").l[i]))
            {
                break;
            }
            AreaData areaData = AreaManager.Instance.dictAreaData[this.unitData.GetStat("spawnAreas").l[i]];
            if (!areaData.dictConnectorData.ContainsKey(this.unitData.GetStat("spawnConnectors").l[i]))
            {
                break;
            }
            ConnectorData connectorData = areaData.dictConnectorData[this.unitData.GetStat("spawnConnectors").l[i]];
            AreaManager.Instance.PerformConnectToArea(spawnUnitData, connectorData);
            // The spawned unit is read back from dictUnits under its key, and PlaySFXs uses it to
            // set the pan.
            this.spawnedUnit = UnitManager.Instance.dictUnits[key].gameObject;
            this.PlaySFXs(this.unitData.GetStat("spawnAreas").l[i]);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.GetComponent<Player>() != null)
        {
            this.Spawn();
            // Spawning runs before this unit is killed.
            base.GetComponent<Unit>().Kill();
        }
    }

    private void PlaySFXs(string areaDataName)
    {
        if (this.unitData.GetStat("sfxs").l == null)
        {
            return;
        }
        AreaData playerAreaData = AreaManager.Instance.dictUnitDataAreaData[UnitManager.Instance.player.GetComponent<Unit>().GetUnitData()];
        AreaData spawnAreaData = AreaManager.Instance.dictAreaData[areaDataName];
        float volumeDistance = 0f;
        // Volume falls with the route count between the player's area and the spawn area: 0 gives
        // full volume, 1 gives 0.6, 2 gives 0.4, and anything more gives 0.
        switch (RouteManager.Instance.DetermineClosestRoute(playerAreaData, spawnAreaData, false).Count)
        {
            case 0:
                volumeDistance = 1f;
                break;
            case 1:
                volumeDistance = 0.6f;
                break;
            case 2:
                volumeDistance = 0.4f;
                break;
            default:
                volumeDistance = 0f;
                break;
        }
        float pan = UnitManager.Instance.DeterminePan(this.spawnedUnit);
        foreach (string key in this.unitData.GetStat("sfxs").l)
        {
            Audio.Instance.PlaySFX(key, string.Empty, string.Empty, volumeDistance, pan);
        }
    }
}
