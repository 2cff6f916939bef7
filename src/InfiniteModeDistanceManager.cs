using UnityEngine;

/*
 * distance manager for infinite play mode.
 * */
public class InfiniteModeDistanceManager : MonoBehaviour
{
    private static InfiniteModeDistanceManager mInstance;
    public static InfiniteModeDistanceManager instance { get { return mInstance; } }

    public int currentLap;
    public int numRowsClearedAtBackgroundChange;

    // call Awake to initialize this script
    private void Awake()
    {
        mInstance = this;
    }

    // Enable this script
    private void OnEnable()
    {
        // Every time this is enabled the lap count restarts at 1.
        this.currentLap = 1;
    }
}
