/*
 * Stages the manhole ambush. The boss is hidden and sent to a lane, and on arrival a pooled
 * manhole is placed at that lane, shifted by the aspect-ratio offset, made static and shown
 * closed. Each soft update waits for the manhole to be within 0.7 units right of the camera, then
 * plays its shot animation and grate sound and disables this component. When that animation
 * completes, the manhole opens, a lid is launched, and the boss reappears with its manhole-shot
 * animation and resumes running. In phase 1 or lower the lane is the boss trigger lane, taken on
 * enable; in later phases StartProcess must be called from elsewhere.
 */
using UnityEngine;

public class TwitchSpawnManholeAndAttackBehavior : MonoBehaviour
{
    #region Public Properties
    public bool hasStarted;
    public int numPoroRowsToSpawn;
    [HideInInspector]
    public int numPoroRowsSpawned;
    #endregion

    #region Private Properties
    private Transform myTransform;
    private MoveToLaneBehavior moveToLane;
    private TwitchMoveTowardsPlayerBehavior poroMovement;
    private RunAlongTrackBehavior run;
    private GameObjectPool manholePool;
    private GameObjectPool manholeLidPool;
    private Transform cameraTransform;
    private Transform manhole;
    #endregion

    #region Set Up
    protected void Awake()
    {
        myTransform = transform;
        moveToLane = GetComponent<MoveToLaneBehavior>();
        poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
        run = GetComponent<RunAlongTrackBehavior>();
        manholePool = PrefabManager.instance.ObjectPool("twitchManhole");
        manholeLidPool = PrefabManager.instance.ObjectPool("twitchManholeLid");
        cameraTransform = Camera.main.transform;
    }

    protected void OnEnable()
    {
        TwitchAnimationController.instance.SetVisible(false);
        numPoroRowsSpawned = 0;
        hasStarted = false;
        // Clearing manhole keeps SoftUpdate idle until SpawnManhole has placed a new one.
        manhole = null;

        if (TwitchBossManager.instance.currentPhase <= 1)
        {
            StartProcess(GameManager.instance.bossTriggerLane);
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    protected void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    #endregion

    #region Update Methods
    private void SoftUpdate(GameObject dispatcher)
    {
        if (manhole != null)
        {
            float cameraPos = cameraTransform.position.x + 0.7f;
            if (manhole.position.x <= cameraPos)
            {
                tk2dSpriteAnimator anim = manhole.GetComponent<tk2dSpriteAnimator>();
                anim.Play("manhole_shot_manhole");
                anim.AnimationCompleted += OnManholeOpeningAnimationComplete;
                BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_MANHOLE_ATTACK_GRATE_SOUND);
                enabled = false;
            }
        }
    }
    #endregion

    #region Start Process
    public void StartProcess(int lane)
    {
        hasStarted = true;
        // Disabling before changing the settings and then re-enabling makes MoveToLaneBehavior run
        // its enable logic again with the new lane and flags.
        moveToLane.enabled = false;
        moveToLane.currentLane = lane;
        moveToLane.overrideInitialPlacement = false;
        moveToLane.forceMovement = true;
        // SpawnManhole unsubscribes itself, so each StartProcess call yields one manhole.
        moveToLane.OnArrival += SpawnManhole;
        moveToLane.enabled = true;
    }
    #endregion

    #region Spawn Manhole
    private void SpawnManhole(GameObject e)
    {
        moveToLane.OnArrival -= SpawnManhole;
        GameObject newManhole = manholePool.Spawn();
        manhole = newManhole.transform;
        // Boss and manhole both snap to the lane position and are then each shifted by the same
        // aspect-ratio distance, so they stay level in X.
        manhole.position = myTransform.position = LaneManager.instance.lanes[moveToLane.currentLane].transform.position;
        manhole.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.0f, 0.0f);
        myTransform.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.0f, 0.0f);

        MoveToLaneBehavior manholeMovement = manhole.GetComponent<MoveToLaneBehavior>();
        manholeMovement.currentLane = moveToLane.currentLane;
        // Toggling the pooled component off and on restarts its enable logic, since a reused
        // manhole may still have it enabled from an earlier spawn.
        manholeMovement.enabled = false;
        manholeMovement.enabled = true;

        RunAwayFromPlayerBehavior runAway = manhole.GetComponent<RunAwayFromPlayerBehavior>();
        runAway.SetType(Enums.SpecialPoroType.Static);
        runAway.enabled = true;

        AdjustZPositionBasedOnYPosition adjustZ = manhole.GetComponent<AdjustZPositionBasedOnYPosition>();
        adjustZ.enabled = false;
        adjustZ.enabled = true;

        manhole.GetComponent<tk2dSpriteAnimator>().Play("manhole_closed");
        run.enabled = false;
        poroMovement.shouldMove = false;
    }

    private void OnManholeOpeningAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Unsubscribing first keeps later clips on this pooled animator from calling the handler
        // again.
        animator.AnimationCompleted -= OnManholeOpeningAnimationComplete;

        if (clip.name == "manhole_shot_manhole")
        {
            animator.Play("manhole_open");
        }

        GameObject lid = manholeLidPool.Spawn(manhole.position);
        lid.GetComponent<TwitchManholeLidMovementBehavior>().enabled = false;
        lid.GetComponent<TwitchManholeLidMovementBehavior>().enabled = true;
        lid.transform.Translate(0.18f, 0.14f, 0.0f);
        manhole = null;

        TwitchAnimationController.instance.SetVisible(true);
        TwitchAnimationController.instance.PlayManholeShotAnimation();
        run.enabled = true;

        // Only in the first phase does the ambush also start boss summoning and fade out all music
        // over 0.25 s.
        if (TwitchBossManager.instance.currentPhase <= 1)
        {
            GameManager.instance.isSummoningBoss = true;
            BPRSoundManager.instance.StopAllMusic(0.25f);
        }
    }
    #endregion
}
