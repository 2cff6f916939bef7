using UnityEngine;

/// <summary>
/// A fat poro is winded by a bump: once it lands back in its lane it runs as a slow poro for the
/// collision's fatSlowTime, then goes back to its own fat pace.
/// </summary>
public class FatPoroSpeedBehavior : MonoBehaviour
{
    private RunAwayFromPlayerBehavior run;
    private RunBackToRightSideBehavior bump;
    private PoroCollisionBehavior collision;

    private bool wasBumped;
    private float slowTimeLeft;

    void Awake()
    {
        run = GetComponent<RunAwayFromPlayerBehavior>();
        bump = GetComponent<RunBackToRightSideBehavior>();
        collision = GetComponent<PoroCollisionBehavior>();
    }

    void OnEnable()
    {
        wasBumped = false;
        slowTimeLeft = 0f;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // The bump has just ended: the poro is back on its feet and out of breath.
        if (wasBumped && !bump.enabled)
        {
            slowTimeLeft = collision.fatSlowTime;
        }
        wasBumped = bump.enabled;

        if (slowTimeLeft > 0f)
        {
            slowTimeLeft -= Time.deltaTime;
            run.time = slowTimeLeft > 0f ? Constants.instance.SLOW_TIME_ON_SCREEN : Constants.instance.FAT_TIME_ON_SCREEN;
        }
    }
}
