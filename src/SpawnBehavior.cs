using UnityEngine;

/// <summary>
/// Spawns a new element on its lane after a set amount of time (deltaTime).
/// </summary>
public abstract class SpawnBehavior : MonoBehaviour {
    /// <summary>
    /// Index into LaneManager lanes and spawns; subclasses read it when the delay runs out.
    /// </summary>
    public int currentLane;
    public float timeToDelay; 

    public Enums.PoroSpeed speed;
    public Enums.PoroPattern pattern;

    protected int maxSpawns;
    protected GameObjectPool pool;
    /// <summary>
    /// Guards against a second spawn while one is still being placed.
    /// </summary>
    protected bool isSpawning;
}
