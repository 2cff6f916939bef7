/*
 * Waits until at least 0.01 s of soft-update time has passed, normally the first tick. It then
 * enables LaneManager, asks the boss manager for the next action and disables itself.
 */
using UnityEngine;

public class AnnieSummonPorosBehavior : MonoBehaviour
{
    private float timeToWait;

    void OnEnable()
    {
        // The countdown is reset on every enable, so each activation summons once.
        timeToWait = 0.01f;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        timeToWait -= Time.deltaTime;
        if (timeToWait <= 0)
        {
            SummonPoros();
            if (AnnieBossManager.instance != null)
                AnnieBossManager.instance.SetNewAction();
            enabled = false;
        }
    }

    /// <summary>
    /// Public, so the lane spawning can be turned on without the timed path; the null check makes
    /// it a no-op when no LaneManager exists.
    /// </summary>
    public void SummonPoros()
    {
        if (LaneManager.instance != null)
            LaneManager.instance.enabled = true;
    }
}
