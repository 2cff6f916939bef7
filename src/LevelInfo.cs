using System;
using UnityEngine;

/// <summary>
/// Lane layout of one area: the spawn cycle, where each lane 1 to 5 starts in it, the rows to clear
/// before the boss, and the special spawns. Special spawn i appears in lane specialSpawnLanes[i]
/// (below 0: any lane) once specialSpawnStartRows[i] rows are cleared, and ends at
/// specialSpawnEndRows[i] (-1: never).
/// </summary>
[Serializable]
public class LevelInfo
{
    public LaneTypeList laneTypes;
    public int[] startIndices;
    public int rowsToClear;

    public Enums.SpecialSpawnableObjects[] specialSpawns;
    public int[] specialSpawnLanes;
    public int[] specialSpawnStartRows;
    public int[] specialSpawnEndRows;
    [HideInInspector]
    public bool[] hasSpawnedSpecialSpawn;
}
