/*
 * After a short delay, enables the lane manager. It then either asks the boss manager for a new
 * action or, when the manhole attack on the same object is enabled, turns on the manhole spawner
 * instead, and finally disables itself.
 */
using UnityEngine;

public class TwitchSummonPorosBehavior : MonoBehaviour
{
    #region Private Properties
	private TwitchManholeAttackBehavior manhole;
    private TwitchSpawnManholeAndAttackBehavior spawn;
    private float timeToWait;
    #endregion

    #region Set Up Methods
    protected void Awake()
    {
        manhole = GetComponent<TwitchManholeAttackBehavior>();
        spawn = GetComponent<TwitchSpawnManholeAndAttackBehavior>();
    }

    protected void OnEnable()
    {
        // With 0.01 s the summon fires on the first soft update whose frame time is at least 0.01
        // s.
        timeToWait = 0.01f;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    protected void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    #endregion

    #region Update Methods
    private void SoftUpdate(GameObject e)
    {
        timeToWait -= Time.deltaTime;
        if (timeToWait <= 0.0f)
        {
            SummonPoros();

            if (!manhole.enabled)
            {
                TwitchBossManager.instance.SetNewAction();
            }
            else
            {
                spawn.enabled = true;
            }
			
            enabled = false;
        }

    }
    #endregion

    #region Summon Logic
    public void SummonPoros()
    {
        // When the lane manager singleton is absent, SummonPoros does nothing.
        if (LaneManager.instance != null)
        {
            LaneManager.instance.enabled = true;
        }
    }
    #endregion
}
