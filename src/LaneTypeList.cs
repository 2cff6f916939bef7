using System;

/// <summary>
/// The cycle of things a lane spawns, in order. All five lanes share one list, each starting at its
/// own index (LevelInfo.startIndices / BossInfo.startIndices). A class so that Unity can serialize a
/// list of them.
/// </summary>
[Serializable]
public class LaneTypeList
{
    public Enums.SpawnableObjects[] types;

    public int Length { get { return types.Length; } }

    public Enums.SpawnableObjects this[int i] { get { return types[i]; } }
}
