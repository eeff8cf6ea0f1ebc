/*
 * Plans a walking route between two areas as an ordered list of AreaData, using the area and
 * connector data loaded by AreaManager. DetermineClosestRoute picks a strategy by comparing the
 * two areas. Across sectors it goes through an area with a direct connector into the target
 * sector, or else chains sectors found by a depth-first search. Across floors it moves one floor
 * at a time through connectors to the next floor, and on one floor it links areas through the
 * connector graph. Sub-calls pass isSub so each partial route keeps its start area and can be
 * joined by dropping one shared end.
 */
using System.Collections.Generic;

public class RouteManager : Manager
{

    private static RouteManager _me;

    public static RouteManager Instance
    {
        get
        {
            if (_me == null) {
                _me = FindObjectOfType<RouteManager>();
            }
            return _me;
        }
    }

    public override void Load()
    {
        base.Load();

        LoadComplete();
    }

    public List<AreaData> DetermineClosestRoute(AreaData fromAreaData, AreaData toAreaData, bool isSub = false)
    {
        List<AreaData> newAreaDataList = new List<AreaData>();

        // The sector branch only runs at the top level. Sub-routes between areas of different
        // sectors fall through to the floor comparisons.
        if (fromAreaData.sector != toAreaData.sector && !isSub) {
            List<AreaData> sectorConnectorList = DetermineAreaDataListWithSectorConnector(fromAreaData.sector, toAreaData.sector);
            // No area of the start sector connects straight into the target sector, so a chain of
            // sectors is searched instead.
            if (sectorConnectorList.Count == 0) {
                List<AreaData> sectorRoute = new List<AreaData>();
                // sectorRoute begins with the start area and gains one entry area for each sector
                // passed through.
                sectorRoute.Add(fromAreaData);
                DetermineSectorRoute(sectorRoute, fromAreaData.sector, toAreaData.sector);
                for (int i = 0; i < (sectorRoute.Count - 1); i++) {
                    List<AreaData> tmpAreaDataList = DetermineClosestRoute(sectorRoute[i], sectorRoute[i+1], true);
                    // Each sub-route begins with the area the previous one ended on, so that
                    // shared area is dropped once before appending. Example: [A, B, X] then [X, C,
                    // Y] join as [A, B, X, C, Y].
                    if (i > 0) {
                        newAreaDataList.RemoveAt(newAreaDataList.Count -1);
                    }
                    foreach (var tmpAreaData in tmpAreaDataList) {
                        newAreaDataList.Add(tmpAreaData);
                    }
                }
                // The last leg runs from the area reached in the target sector to the destination,
                // again dropping the shared joint. The start area is then removed because this is
                // the top-level call.
                List<AreaData> routeToArea = DetermineClosestRoute(newAreaDataList[newAreaDataList.Count - 1], toAreaData, true);
                newAreaDataList.RemoveAt(newAreaDataList.Count -1);
                foreach (var areaData in routeToArea) {
                    newAreaDataList.Add(areaData);
                }
                newAreaDataList.RemoveAt(0);
                return newAreaDataList;
            }
            // Of the areas with a direct connector into the target sector, the one on the floor
            // nearest the start area is used.
            AreaData areaToSectorConnector = DetermineClosestAreaData(fromAreaData, sectorConnectorList);

            List<AreaData> newAreaDataListTmp = DetermineClosestRoute(fromAreaData, areaToSectorConnector, true);
            foreach (var data in newAreaDataListTmp) {
                newAreaDataList.Add(data);
            }

            AreaData sectorConnector = null;
            // The first connector without an item whose target lies in the target sector gives the
            // entry area. The route then continues from that area to the destination.
            foreach (var connectorData in areaToSectorConnector.dictConnectorData) {
                ConnectorData tmpConnectorData = connectorData.Value;
                if (!string.IsNullOrEmpty(tmpConnectorData.item)) {
                    continue;
                }
                if (!AreaManager.Instance.dictAreaData.ContainsKey(tmpConnectorData.targetArea)) {
                    continue;
                }
                AreaData tmpAreaData = AreaManager.Instance.dictAreaData[tmpConnectorData.targetArea];
                if (tmpAreaData.sector == toAreaData.sector) {
                    sectorConnector = tmpAreaData;
                    break;
                }
            }
            List<AreaData> newAreaDataListTmpEnd = DetermineClosestRoute(sectorConnector, toAreaData, true);
            foreach (var data in newAreaDataListTmpEnd) {
                newAreaDataList.Add(data);
            }

        } else if (fromAreaData.floor != toAreaData.floor) {
            int fromFloor = fromAreaData.floor;
            // Floors are passed one at a time. Each step's route starts with the current area,
            // which already ends the list, so that last entry is removed before appending. The
            // step's last area becomes the new start.
            if (fromFloor > toAreaData.floor) {
                for (; fromFloor > toAreaData.floor; fromFloor--) {
                    if (newAreaDataList.Count > 0) {
                        newAreaDataList.RemoveAt(newAreaDataList.Count -1);
                    }
                    List<AreaData> routeToFloor = DetermineRouteToFloor(fromAreaData, fromFloor - 1);
                    foreach (var data in routeToFloor) {
                        newAreaDataList.Add(data);
                    }
                    fromAreaData = routeToFloor[routeToFloor.Count - 1];
                }
            } else {
                for (; fromFloor < toAreaData.floor; fromFloor++) {
                    if (newAreaDataList.Count > 0) {
                        newAreaDataList.RemoveAt(newAreaDataList.Count -1);
                    }
                    List<AreaData> routeToFloor = DetermineRouteToFloor(fromAreaData, fromFloor + 1);
                    foreach (var data in routeToFloor) {
                        newAreaDataList.Add(data);
                    }
                    fromAreaData = routeToFloor[routeToFloor.Count - 1];
                }
            }
            // After the target floor is reached, the route is completed on that floor.
            DetermineLinkedRoutesOnSameFloor(newAreaDataList, fromAreaData, toAreaData);
        } else {
            // Same sector and floor: the route is the start area followed by the same-floor path.
            newAreaDataList.Add(fromAreaData);
            DetermineLinkedRoutesOnSameFloor(newAreaDataList, fromAreaData, toAreaData);
        }

        // Only the outer call removes the starting area, so the returned route lists the areas to
        // visit after the start.
        if (!isSub) {
            newAreaDataList.RemoveAt(0);
        }
        
        return newAreaDataList;
    }

    /// <summary>
    /// Depth-first search over sectors that appends one entry area per sector to sectorRoute and
    /// returns that same list. A neighbour in the target sector ends the search. Otherwise the
    /// inner loop looks for any area in the target sector, and when one exists the search descends
    /// into the neighbour. A descent that doesn't end in the target sector is cut back to its
    /// earlier length before the next neighbour is tried.
    /// </summary>
    private List<AreaData> DetermineSectorRoute(List<AreaData> sectorRoute, string fromSector, string toSector)
    {
        List<AreaData> sectorAreaDataList = GetConnectedSectors(sectorRoute, fromSector);

        foreach (var areaData in sectorAreaDataList) {
            if (areaData.sector == toSector) {
                sectorRoute.Add(areaData);
                return sectorRoute;
            }
            foreach (var sectorAreaData in AreaManager.Instance.dictAreaData) {
                AreaData tmpSectorAreaData = sectorAreaData.Value;
                if (tmpSectorAreaData.sector == areaData.sector) {
                    continue;
                }
                if (tmpSectorAreaData.sector == toSector) {
                    int count = sectorRoute.Count;
                    sectorRoute.Add(areaData);
                    DetermineSectorRoute(sectorRoute, areaData.sector, toSector);
                    if (sectorRoute[sectorRoute.Count - 1].sector == toSector) {
                        return sectorRoute;
                    }
                    // A dead end: try the next neighbouring sector
                    sectorRoute.RemoveRange(count, sectorRoute.Count - count);
                    break;
                }
            }
        }
        return sectorRoute;
    }

    /// <summary>
    /// Lists one area for each sector that the given sector's areas connect into, skipping sectors
    /// already on the route or already listed. So a path never revisits a sector. The area kept for
    /// a sector is the first connector target found in it, in dictionary order.
    /// </summary>
    private List<AreaData> GetConnectedSectors(List<AreaData> sectorRoute, string fromSector)
    {
        List<string> newFromSectorList = new List<string>();
        List<AreaData> areaDataList = new List<AreaData>();
        foreach (var areaData in AreaManager.Instance.dictAreaData) {
            AreaData tmpAreaData = areaData.Value;
            if (tmpAreaData.sector != fromSector) {
                continue;
            }
            foreach (var connectorData in tmpAreaData.dictConnectorData) {
                if (!AreaManager.Instance.dictAreaData.ContainsKey(connectorData.Value.targetArea)) {
                    continue;
                }
                AreaData tmpTargetAreaData = AreaManager.Instance.dictAreaData[connectorData.Value.targetArea];
                if (tmpTargetAreaData.sector == fromSector) {
                    continue;
                }
                bool add = true;
                foreach (var sectorRouteAreaData in sectorRoute) {
                    if (sectorRouteAreaData.sector == tmpTargetAreaData.sector) {
                        add = false;
                        break;
                    }
                }
                foreach (var tmpFromSector in newFromSectorList) {
                    if (tmpFromSector == tmpTargetAreaData.sector) {
                        add = false;
                        break;
                    }
                }
                if (add) {
                    newFromSectorList.Add(tmpTargetAreaData.sector);
                    areaDataList.Add(tmpTargetAreaData);
                }
            }
        }
        return areaDataList;
    }

    /// <summary>
    /// Appends a path from fromAreaData to toAreaData on one floor to sourceAreaDataList and
    /// returns that list. Equal ids add the area if it is missing, and a direct connector adds just
    /// the target. Otherwise the first same-floor area not yet in the list that connects to the
    /// target splits the search into two legs. Example: with source [A] and a chain A–B–C, going
    /// from A to C goes through B and gives [A, B, C].
    /// </summary>
    private List<AreaData> DetermineLinkedRoutesOnSameFloor(List<AreaData> sourceAreaDataList, AreaData fromAreaData, AreaData toAreaData)
    {
        if (fromAreaData.id == toAreaData.id) {
            if (!DetermineAreaDataExists(fromAreaData, sourceAreaDataList)) {
                sourceAreaDataList.Add(fromAreaData);
            }
            return sourceAreaDataList;
        }

        foreach (var connectorData in fromAreaData.dictConnectorData) {
            if (!AreaManager.Instance.dictAreaData.ContainsKey(connectorData.Value.targetArea)) {
                continue;
            }
            // Matches by reference here, while the other checks compare ids.
            if (AreaManager.Instance.dictAreaData[connectorData.Value.targetArea] == toAreaData) {
                sourceAreaDataList.Add(toAreaData);
                return sourceAreaDataList;
            }
        }

        List<AreaData> childrenOnSameFloor = new List<AreaData>();
        childrenOnSameFloor = DetermineChildrenAreaDataOnSameFloor(childrenOnSameFloor, fromAreaData);

        foreach (var childOnSameFloor in childrenOnSameFloor) {
            List<AreaData> tmpChildrenList = new List<AreaData>();
            foreach (var connectorData in childOnSameFloor.dictConnectorData) {
                if (!AreaManager.Instance.dictAreaData.ContainsKey(connectorData.Value.targetArea)) {
                    continue;
                }
                tmpChildrenList.Add(AreaManager.Instance.dictAreaData[connectorData.Value.targetArea]);
            }
            bool containsChildren = false;
            foreach (var tmpAreaData in tmpChildrenList) {
                if (tmpAreaData.id == toAreaData.id) {
                    containsChildren = true;
                    break;
                }
            }
            if (containsChildren && !DetermineAreaDataExists(childOnSameFloor, sourceAreaDataList)) {
                DetermineLinkedRoutesOnSameFloor(sourceAreaDataList, fromAreaData, childOnSameFloor);
                DetermineLinkedRoutesOnSameFloor(sourceAreaDataList, childOnSameFloor, toAreaData);
                break;
            }
        }

        // When no linking area is found, the list comes back unchanged.
        return sourceAreaDataList;
    }

    /// <summary>
    /// Membership is decided by id, not by reference.
    /// </summary>
    private bool DetermineAreaDataExists(AreaData areaData, List<AreaData> areaDataList)
    {
        foreach (var tmpData in areaDataList) {
            if (tmpData.id == areaData.id) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects into sourceAreaDataList the areas reachable from parentAreaData through connectors
    /// without an item that stay on the parent's floor. Each newly added area is explored
    /// recursively.
    /// </summary>
    private List<AreaData> DetermineChildrenAreaDataOnSameFloor(List<AreaData> sourceAreaDataList, AreaData parentAreaData)
    {
        foreach (var connectorData in parentAreaData.dictConnectorData) {
            ConnectorData tmpConnectorData = connectorData.Value;
            if (!string.IsNullOrEmpty(tmpConnectorData.item)) {
                continue;
            }
            if (!AreaManager.Instance.dictAreaData.ContainsKey(tmpConnectorData.targetArea)) {
                continue;
            }
            AreaData tmpAreaData = AreaManager.Instance.dictAreaData[tmpConnectorData.targetArea];
            bool contains = false;
            if (tmpAreaData.floor != parentAreaData.floor) {
                continue;
            }
            foreach (var sourceAreaData in sourceAreaDataList) {
                if (sourceAreaData.id == tmpAreaData.id) {
                    contains = true;
                    break;
                }
            }
            if (tmpAreaData == parentAreaData) {
                contains = false;
            }
            if (!contains) {
                sourceAreaDataList.Add(tmpAreaData);
                DetermineChildrenAreaDataOnSameFloor(sourceAreaDataList, tmpAreaData);
            }
        }
        return sourceAreaDataList;
    }

    /// <summary>
    /// Finds a connector without an item leading to the given floor among areas on fromAreaData's
    /// sector and floor, keeping the last such pair in dictionary order. It routes to the area
    /// holding that connector and appends the area on the other side.
    /// </summary>
    private List<AreaData> DetermineRouteToFloor(AreaData fromAreaData, int floor)
    {
        List<AreaData> areaDataList = new List<AreaData>();
        AreaData fromElevatorAreaData = null;
        AreaData toElevatorAreaData = null;
        foreach (var areaData in AreaManager.Instance.dictAreaData) {
            AreaData tmpAreaData = areaData.Value;
            if (tmpAreaData.sector != fromAreaData.sector) {
                continue;
            }
            if (tmpAreaData.floor != fromAreaData.floor) {
                continue;
            }
            foreach (var connectorData in tmpAreaData.dictConnectorData) {
                ConnectorData tmpConnectorData = connectorData.Value;
                if (!string.IsNullOrEmpty(tmpConnectorData.item)) {
                    continue;
                }
                if (!AreaManager.Instance.dictAreaData.ContainsKey(tmpConnectorData.targetArea)) {
                    continue;
                }
                AreaData tmpTargetAreaData = AreaManager.Instance.dictAreaData[tmpConnectorData.targetArea];
                if (tmpTargetAreaData.floor == floor) {
                    fromElevatorAreaData = tmpAreaData;
                    toElevatorAreaData = tmpTargetAreaData;
                    break;
                }
            }
        }

        // No free way to that floor: the route stays where it is
        if (fromElevatorAreaData == null) {
            // Returning just the start leaves the caller's current area unchanged, while its floor
            // loop still counts this as a step.
            areaDataList.Add(fromAreaData);
            return areaDataList;
        }

        // isSub keeps fromAreaData at the front, and the caller relies on this when it drops its
        // own last entry.
        areaDataList = DetermineClosestRoute(fromAreaData, fromElevatorAreaData, true);
        areaDataList.Add(toElevatorAreaData);

        return areaDataList;
    }

    /// <summary>
    /// Picks the area whose floor is nearest by absolute difference; ties keep the earlier one, and
    /// an empty list gives null. Example: a start on floor 3 with candidates on floors 5 and 2
    /// gives distances 2 and 1, so the floor-2 area wins.
    /// </summary>
    private AreaData DetermineClosestAreaData(AreaData areaData, List<AreaData> areaDataList)
    {
        int floor = areaData.floor;
        AreaData returnData = null;
        int distance = int.MaxValue;
        foreach (var data in areaDataList) {
            int dataFloor = data.floor;
            int dataDistance;
            if (dataFloor > floor) {
                dataDistance = dataFloor - floor;
            } else {
                dataDistance = floor - dataFloor;
            }

            if (dataDistance < distance) {
                returnData = data;
                distance = dataDistance;
            }

        }
        return returnData;
    }

    /// <summary>
    /// Returns the first area in the list that has a connector whose target id is targetArea's id,
    /// or null if none does.
    /// </summary>
    private Area DetermineConnectedArea(List<Area> areas, Area targetArea)
    {
        string areaId = targetArea.GetAreaData().id;
        foreach (var area in areas) {
            foreach (var connector in area.GetConnectors()) {
                if (connector.GetConnectorData().targetArea == areaId) {
                    return area;
                }
            }
            
        }
        return null;
    }

    /// <summary>
    /// Lists every area of fromSector that has a connector without an item into an area of
    /// toSector. An area with several such connectors appears once per connector.
    /// </summary>
    private List<AreaData> DetermineAreaDataListWithSectorConnector(string fromSector, string toSector)
    {
        List<AreaData> areaDataList = new List<AreaData>();

        // Find eligible areas
        foreach (var areaData in AreaManager.Instance.dictAreaData) {
            AreaData tmpAreaData = areaData.Value;
            if (tmpAreaData.sector != fromSector) {
                continue;
            }
            foreach (var connectorData in tmpAreaData.dictConnectorData) {
                ConnectorData tmpConnectorData = connectorData.Value;
                if (!string.IsNullOrEmpty(tmpConnectorData.item)) {
                    continue;
                }
                if (!AreaManager.Instance.dictAreaData.ContainsKey(tmpConnectorData.targetArea)) {
                    continue;
                }
                if (AreaManager.Instance.dictAreaData[tmpConnectorData.targetArea].sector == toSector) {
                    areaDataList.Add(tmpAreaData);
                }
            }
        }

        return areaDataList;
    }

}
