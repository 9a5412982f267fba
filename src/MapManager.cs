/*
 * Builds two unlocked maps with ids 0 and 1, registers the instance, and selects map 0 as current.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager
{
    public static MapManager Instance;

    public Map currentMap;

    public List<Map> mapList = new List<Map>();
    public MapManager()
    {
        Instance = this;
        Map map = new Map(0);
        map.Locked = false;
        mapList.Add(map);
        map = new Map(1);
        map.Locked = false;
        mapList.Add(map);
        currentMap = mapList[0];
    }
}
