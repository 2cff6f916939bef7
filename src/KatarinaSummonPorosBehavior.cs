/*
 * Starts the poro lanes and hands back to the boss manager: after a 0.01 s countdown it enables
 * the LaneManager if one exists, asks the boss manager for the next action and disables itself, so
 * each enable runs this once.
 */
using UnityEngine;

public class KatarinaSummonPorosBehavior : MonoBehaviour
{
    private float timeToWait;

    // Functions
    private void OnEnable()
    {
        this.timeToWait = .01f;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject e)
    {
        this.timeToWait -= Time.deltaTime;
        if (this.timeToWait <= 0f)
        {
            this.SummonPoros();
            if (KatarinaBossManager.instance != null)
            {
                KatarinaBossManager.instance.SetNewAction();
            }
            enabled = false;
        }
    }

    public void SummonPoros()
    {
        if (LaneManager.instance != null)
        {
            LaneManager.instance.enabled = true;
        }
    }
}
