/*
 * Shows one minimap object at a time by floor. Awake indexes every MiniMapData by its floor and
 * subscribes to every floor switcher's event. ChangeMap hides the current floor's object and
 * activates the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniMapManager : MonoBehaviour
{
    Dictionary<FloorType, MiniMapData> miniMapDatasDict = new Dictionary<FloorType, MiniMapData>();
    private MinimapFloorSwitcher[] floorSwitchers;
    FloorType currentFloor = FloorType.Exterior;

    private void Awake()
    {
        var miniMapDatas = FindObjectsByType<MiniMapData>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        foreach (var data in miniMapDatas)
        {
            // Two objects with the same floor overwrite each other, and the one found later wins.
            miniMapDatasDict[data.floor] = data;
        }
        floorSwitchers = FindObjectsByType<MinimapFloorSwitcher>(FindObjectsInactive.Include,FindObjectsSortMode.None);
        foreach (var floorSwitcher in floorSwitchers)
        {
            floorSwitcher.OnTriggerFloorLevel += ChangeMap;
        }
    }

    void Start()
    {
        ChangeMap(FloorType.Exterior);
    }

    private void OnDestroy()
    {
        foreach (var floorSwitcher in floorSwitchers)
        {
            floorSwitcher.OnTriggerFloorLevel -= ChangeMap;
        }
    }

    public void ChangeMap(FloorType floorType)
    {
        // Repeating the current floor does nothing. A floor with no data is skipped by the checks
        // below, while currentFloor still moves to it.
        if (currentFloor == floorType) return;

        if (miniMapDatasDict.ContainsKey(currentFloor))
        {
            miniMapDatasDict[currentFloor].gameObject.SetActive(false);
        }
        currentFloor = floorType;
        if (miniMapDatasDict.ContainsKey(currentFloor))
        {
            miniMapDatasDict[currentFloor].gameObject.SetActive(true);
        }
    }
}
