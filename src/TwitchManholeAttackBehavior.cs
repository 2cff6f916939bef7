/*
 * Runs the manhole attack by switching on one of two sibling behaviours on the same object, chosen
 * by boss phase: the manhole spawner in phase 1 or lower, otherwise the move-to-upper-pipe
 * behaviour. Setting isDone to true disables this component, and OnDisable then switches both off.
 * Control then passes to the entrance behaviour in the early phase, or otherwise to the boss
 * manager for a new action.
 */
using UnityEngine;

public class TwitchManholeAttackBehavior : MonoBehaviour
{
    #region Public Properties
    private bool _isDone;
    public bool isDone
    {
        get
        {
            return _isDone;
        }

        set
        {
            _isDone = value;
            if (_isDone)
            {
                // Disabling here runs OnDisable, which turns off pipe and spawn before the next
                // behaviour is enabled below.
                enabled = false;

                if (TwitchBossManager.instance.currentPhase <= 1)
                {
                    GetComponent<TwitchEntranceBehavior>().enabled = true;
                }
                else
                {
                    TwitchBossManager.instance.SetNewAction();
                }
            }
        }
    }
    #endregion

    #region Private Properties
    private TwitchMoveToUpperPipeBehavior pipe;
    private TwitchSpawnManholeAndAttackBehavior spawn;
    public int numPoroRowsToSpawnManhole;
    #endregion

    #region Set Up
    protected void Awake()
    {
        pipe = GetComponent<TwitchMoveToUpperPipeBehavior>();
        spawn = GetComponent<TwitchSpawnManholeAndAttackBehavior>();
    }

    protected void OnEnable()
    {
        isDone = false;
        spawn.numPoroRowsToSpawn = numPoroRowsToSpawnManhole;

        if (TwitchBossManager.instance.currentPhase <= 1)
        {
            spawn.enabled = true;
        }
        else
        {
            pipe.enabled = true;
        }
    }

    protected void OnDisable()
    {
        pipe.enabled = false;
        spawn.enabled = false;
    }
    #endregion
}
