using System;

/// <summary>
/// Lane layout during one boss fight: the spawn cycle and where each lane 1 to 5 starts in it.
/// </summary>
[Serializable]
public class BossInfo
{
    public LaneTypeList laneTypes;
    public int[] startIndices;
}
