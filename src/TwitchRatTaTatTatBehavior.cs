/*
 * Runs the rat-ta-tat-tat buff. Enabling plays its animation and then waits. FinishBuff stores the
 * stink effect and starts a countdown of timeToWaitAfterBuff, after which the boss manager picks a
 * new action and this component disables itself. While the buff flag is set, NumDeadlyVenomHits
 * adds one hit. EndSelf clears the flag and starts the stink effect's unspawn.
 */
using UnityEngine;

public class TwitchRatTaTatTatBehavior : MonoBehaviour
{
    #region Public Properties
    public float timeToWaitAfterBuff;
    public bool hasBeenEnabled;
    #endregion

    #region Private Properties
    private GameObject stinkEffect;
    #endregion

    #region Count Down
    private bool shouldCountdown;
    private float currentTime;

    protected void OnEnable()
    {
        shouldCountdown = false;
        hasBeenEnabled = false;
        TwitchAnimationController.instance.PlayRatTaTatTatAnimation();
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    protected void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        if (shouldCountdown)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= timeToWaitAfterBuff)
            {
                TwitchBossManager.instance.SetNewAction();
                enabled = false;
            }
        }
    }
    #endregion

    #region Venom Buff Interceptors
    public void FinishBuff(GameObject stink)
    {
        stinkEffect = stink;
        shouldCountdown = true;
        hasBeenEnabled = true;
        currentTime = 0.0f;
    }

    public int NumDeadlyVenomHits(int baseNum)
    {
        // A base of 3 gives 4 while the buff is active and 3 otherwise.
        return baseNum + (hasBeenEnabled ? 1 : 0);
    }

    public void EndSelf()
    {
        if (hasBeenEnabled)
        {
            if (stinkEffect != null)
            {
                stinkEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
            }

            hasBeenEnabled = false;
        }
    }
    #endregion
}
