/*
 * Readies and throws a venom cask. On enable a pooled cask is parented to the boss's front arm at
 * a fixed offset, with its glow shown and its shadow hidden. Its own tossed movement, unspawn and
 * track running are switched off so it rides in the hand. After a wait, or at once when
 * fireFromCurrentSpot is set, it is thrown in place or after the boss moves to the player's
 * closest lane. ThrowCask detaches the cask, starts its flight and requests the next boss action.
 */
using UnityEngine;

public class TwitchVenomCaskBehavior : MonoBehaviour
{
    #region Public Properties
    public float timeToWaitBeforeCast;
    public bool fireFromCurrentSpot;
    #endregion

    #region Private Properties
    private Transform myTransform;
    private MoveToLaneBehavior laneMovement;
    private float currentTime;
    private GameObjectPool venomCaskPool;
    private GameObject venomCask;
    #endregion

    #region Set Up
    protected void Awake()
    {
        myTransform = transform;
        laneMovement = GetComponent<MoveToLaneBehavior>();
        venomCaskPool = PrefabManager.instance.ObjectPool("venomCask");
    }

    protected void OnEnable()
    {
        currentTime = 0.0f;

        TwitchAnimationController.instance.PlayHoldVenomCaskAnimation();
        venomCask = venomCaskPool.Spawn(myTransform.position);
        Transform cask = venomCask.transform;
        Transform frontArm = myTransform.FindChildRecursive("front arm");
        cask.parent = frontArm;
        cask.localPosition = new Vector3(0.05001906f, -0.06876031f, -0.005f);

        cask.Find("shadow").GetComponent<MeshRenderer>().enabled = false;
        cask.Find("glow").GetComponent<MeshRenderer>().enabled = true;

        cask.GetComponent<tk2dSpriteAnimator>().Play("venom_cask_held");
        cask.GetComponent<VenomCaskTossedMovementBehavior>().enabled = false;
        cask.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
        cask.GetComponent<RunAlongTrackBehavior>().enabled = false;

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
        currentTime += Time.deltaTime;
        // With fireFromCurrentSpot the threshold is 0, so the first soft update fires; otherwise,
        // with a wait of 1.5, the lane move begins once 1.5 s have passed.
        if (currentTime >= (fireFromCurrentSpot ? 0.0f : timeToWaitBeforeCast))
        {
            if (fireFromCurrentSpot)
            {
                ThrowCask(null);
            }
            else
            {
                int playerLane = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);
                // Subscribing before enabling the movement means arrival calls ThrowCask, and
                // ThrowCask removes the handler again, so each enable throws at most once.
                laneMovement.OnArrival += ThrowCask;
                laneMovement.overrideJump = true;
                laneMovement.forceMovement = true;
                laneMovement.currentLane = playerLane;
                laneMovement.overrideInitialPlacement = true;
                laneMovement.timeToArriveAtDestinationLane = 0.25f;
                laneMovement.overrideAdjustZ = true;
                laneMovement.enabled = true;
            }

            // Disabling only unregisters the update; a pending lane move still ends in ThrowCask
            // through OnArrival.
            enabled = false;
        }
    }

    private void ThrowCask(GameObject e)
    {
        // When called directly with null from the current spot, the handler was never added, and
        // removing it is a no-op.
        laneMovement.OnArrival -= ThrowCask;
        // The throw happens only if the boss is not being hit and its next action is not RatTaTatTat;
        // otherwise the cask stays in the hand.
        if (!TwitchBossManager.instance.isBeingHit && TwitchBossManager.instance.nextAction != Enums.TwitchActions.RatTaTatTat)
        {
            laneMovement.overrideJump = true;

            TwitchAnimationController.instance.PlayThrowVenomCaskAnimation();
            venomCask.transform.parent = null;

            VenomCaskTossedMovementBehavior venomBehavior = venomCask.GetComponent<VenomCaskTossedMovementBehavior>();
            // Twitch as the current boss gives an X offset of -0.25, any other boss 2.5;
            // VenomCaskTossedMovementBehavior divides this by airTime to get its horizontal speed.
            venomBehavior.relativeLandXPos = BossManager.instance.currentBoss != Enums.BossType.Twitch ? 2.5f : -0.25f;
            venomBehavior.enabled = true;

            TwitchBossManager.instance.SetNewAction();
        }
    }
    #endregion
}
