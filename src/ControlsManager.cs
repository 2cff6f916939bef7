/*
 * Keeps the player's control state in static fields shared by every caller: whether free movement
 * is on, which lane the player is forced into, and cached movement, grab and status components.
 * Awake finds the hemisphere press panels, and OnLevelWasLoaded caches the player's components
 * when the game scene loads. The canControl and forcedLane setters switch between free movement
 * and an automatic move to a lane, timed from the player's speed. PlayerCanMove and PlayerCanGrab
 * combine these flags with game, animation and boss state.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{

    public static bool canGrab;
    
    private static bool _canControl;
    
    /// <summary>
    /// Lanes 1 to 5 force the player into that lane; 0 or any value above 5 means free movement.
    /// </summary>
    private static int _forcedLane = 0;
    
    /// <summary>
    /// Set on each game-scene load; StartInitialControlSequence reads it to run StartNewControl
    /// once before the first grant of control clears it.
    /// </summary>
    private static bool firstNewControl = false;

    private static Transform pressHemispheresPanel;
    private static Transform webPanelsTransform;
    private static Transform mobilePanelsTransform;

    private static Transform pressUpperHemisphereTransform;
    private static Transform pressLowerHemisphereTransform;

    public static PressingHemisphereClickScript pressUpperHemisphereScript;
    public static PressingHemisphereClickScript pressLowerHemisphereScript;

    private static MoveOnPress mobilePress;

    private static Transform player;
    
    public static Vector3 originalGrabPosition;

    // Movement references.
    private static PlayerMovementBehavior playerMovement;
    public static MoveToLaneBehavior playerMoveToLane;

    // Shaking references.
    private static GrabExpandBehavior shoot;
    private static GrabRetractBehavior retract;

    // For status effects.
    private static StunnedBehavior stunned;
    private static FrozenBehavior frozen;
    
    // Urf
    private static WhimsyTransformBehavior whimsy;


    void Awake ()
    {
        // hemisphere controls
        pressHemispheresPanel = transform.Find ("control scheme pressing hemispheres: left panel");
        // These child paths must match the scene hierarchy for the hemisphere scripts to be found.
        webPanelsTransform = pressHemispheresPanel.Find ("web panels");

        pressUpperHemisphereTransform = webPanelsTransform.Find ("upper left panel/upper left hemisphere");
        pressUpperHemisphereScript = pressUpperHemisphereTransform.GetComponent<PressingHemisphereClickScript> ();

        pressLowerHemisphereTransform = webPanelsTransform.Find ("lower left panel/lower left hemisphere");
        pressLowerHemisphereScript = pressLowerHemisphereTransform.GetComponent<PressingHemisphereClickScript> ();

        // When the game scene is the first scene opened, its load setup is run directly from here.
        if (ScreenManager.instance.previousLevelIndex < 0 && ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX)
        {
            OnLevelWasLoaded (Constants.instance.GAME_SCREEN_INDEX);
        } 

        // Set the first control variable.
        firstNewControl = true;
    }
    
    void OnLevelWasLoaded (int level)
    {
        if (level == Constants.instance.GAME_SCREEN_INDEX)
        {
            // ChampionManager must already have spawned its player.
            player = ChampionManager.instance.player.transform;
                                                
            playerMovement = player.GetComponent<PlayerMovementBehavior> ();
            playerMoveToLane = player.GetComponent<MoveToLaneBehavior> ();

            // Assigned only after playerMovement and playerMoveToLane are cached, because the
            // setter uses both.
            canControl = StartingGameInfoManager.startingSummonBoss || LaneManager.instance.summonBoss;
            
            // Enable inputs on fresh starts.
            canGrab = true;

            // Names containing "urf" skip the grab and status lookups; PlayerCanMove and
            // PlayerCanGrab check those components only when shoot is non-null.
            if (!player.name.Contains("urf"))
            {
                Transform grab = player.FindChild ("grab");
                originalGrabPosition = grab.localPosition;
    
                shoot = grab.GetComponent<GrabExpandBehavior> ();
                retract = grab.GetComponent<GrabRetractBehavior> ();
                
                // Add references to the status effect behaviors
                stunned = player.GetComponent<StunnedBehavior>();
                frozen = player.GetComponent<FrozenBehavior>();
                whimsy = player.GetComponent<WhimsyTransformBehavior>();
            }
                       
            // Set the first control variable and make the control scheme.
            firstNewControl = true;
            SetBehaviorInfoForScheme ();
        }
    }


    static void SetBehaviorInfoForScheme ()
    {
    }

    /// <summary>
    /// Determines whether the player can move.
    /// </summary>
    /// <returns><c>true</c> if the player can move; otherwise, <c>false</c>.</returns>
    public static bool PlayerCanMove (bool countFire = true)
    {
        // Lanes 1 to 5 count as forced; movement is blocked when control is off or such a lane is
        // set.
        bool moveState = !(EndGameBehavior.instance.gameIsOver ||

        PlayerAnimationController.instance.isPunching ||
        PlayerAnimationController.instance.isGrabbing ||
        !canControl || (_forcedLane > 0 && _forcedLane <= 5));

        // While any grab or status behaviour is enabled, movement is blocked.
        if (shoot != null)
        {
            moveState = moveState && !(shoot.enabled || retract.enabled || stunned.enabled || frozen.enabled);
        }
        
        return moveState;
    }

    /// <summary>
    /// Determines whether the player can grab.
    /// </summary>
    /// <returns><c>true</c> if the player can grab; otherwise, <c>false</c>.</returns>
    public static bool PlayerCanGrab ()
    {
        // Grabbing needs all of these: no game over, punch, grab or victory clip; not on fire; the
        // intro allows grabbing; no boss summon in progress; the boss is not being hit; both
        // static gates are open; and no forced lane from 1 to 5.
        bool grabState = !EndGameBehavior.instance.gameIsOver && 
            !PlayerAnimationController.instance.isPunching && 
            !PlayerAnimationController.instance.isGrabbing && 
            !PlayerAnimationController.instance.bodyAnimator.CurrentClip.name.Contains("victory") && 
            !playerMovement.isOnFire && 
            IntroSequenceBehavior.instance.canGrab && 
            !GameManager.instance.isSummoningBoss &&
            (
                BossManager.instance.currentManager == null || !BossManager.instance.currentManager.isBeingHit) && canGrab && canControl && (_forcedLane <= 0 || _forcedLane > 5);

        if (shoot != null)
        {
            // whimsy is checked only here, so its transform blocks grabbing but not movement.
            grabState = grabState && !shoot.enabled && !retract.enabled && !stunned.enabled && !frozen.enabled && !whimsy.enabled;
        }

        return grabState;
    }

    /// <summary>
    /// Granting control frees movement and clears any forced lane. Removing it stops free movement
    /// and sends the player to lane 3 in distance / movementSpeed seconds, e.g. 1.5 units at speed
    /// 3 gives 0.5 s.
    /// </summary>
    public static bool canControl
    {
        get { return _canControl; }

        set
        {
            _canControl = value;

            if (_canControl)
            {
                playerMovement.enabled = true;
                playerMoveToLane.enabled = false;

                forcedLane = 0;
                
                if (StatisticsManager.numSingedVictories <=0 && ControlArrowManager.instance.enabled )
                { 
                    ControlArrowManager.instance.FadeArrowsIn (true);
                }
            } else
            {
                playerMovement.enabled = false;
                // Determine the time to move using the player's speed.

                float distToCheck = UnityEngine.Mathf.Abs (player.position.y - LaneManager.instance.lanes[3].transform.position.y);
                
                float speed = UpgradeManager.instance.movementSpeed;

                playerMoveToLane.timeToArriveAtDestinationLane = distToCheck / speed;
                playerMoveToLane.overrideInitialPlacement = true;
                // Disabling and then enabling the behaviour restarts its OnDisable/OnEnable cycle,
                // so the lane move begins again with the new timing.
                playerMoveToLane.enabled = false;
                playerMoveToLane.enabled = true;

                ControlArrowManager.instance.FadeArrowsOut (true, true);
            }

            // Clearing the flag here means later StartInitialControlSequence calls only set
            // canControl.
            if (_canControl && firstNewControl)
            {
                firstNewControl = false;
            }
        }
    }

    /// <summary>
    /// Same switch as canControl but for any lane: free values re-enable movement and disable
    /// PowerupManager, while 1 to 5 move the player to that lane and enable PowerupManager.
    /// </summary>
    public static int forcedLane
    {
        get { return _forcedLane; }

        set
        {
            _forcedLane = value;

            if (_forcedLane <= 0 || _forcedLane > 5)
            {
                playerMovement.enabled = true;
                playerMoveToLane.enabled = false;

                PowerupManager.instance.enabled = false;
                
                if (StatisticsManager.numSingedVictories <=0 && ControlArrowManager.instance.enabled)
                {
                    ControlArrowManager.instance.FadeArrowsIn (true);
                }
            } else
            {
                playerMovement.enabled = false;
                // Determine the time to move using the player's speed.

                float distToCheck = UnityEngine.Mathf.Abs (player.position.y - LaneManager.instance.lanes[_forcedLane].transform.position.y);
                float speed = UpgradeManager.instance.movementSpeed;

                playerMoveToLane.timeToArriveAtDestinationLane = distToCheck / speed;
                playerMoveToLane.overrideInitialPlacement = true;
                playerMoveToLane.enabled = false;

                // The target lane is set while the behaviour is disabled, so re-enabling it starts
                // the move toward that lane.
                playerMoveToLane.currentLane = _forcedLane;
                playerMoveToLane.enabled = true;

                PowerupManager.instance.enabled = true;

                ControlArrowManager.instance.FadeArrowsOut (true, true);
            }
        }
    }
    #region Pressing Hemispheres Control Scheme

    public static bool PlayerIsGrabbing ()
    {
        // True while the grab is extending or retracting.
        return shoot.enabled || retract.enabled;
    }

    public static void StartInitialControlSequence ()
    {
        // The first call after a load enables the hemisphere press scripts and TimeManager and
        // then grants control; later calls only grant control.
        if (firstNewControl)
        {
            StartNewControl ();
        } else
        {
            canControl = true;
        }
    }

    static void StartNewControl ()
    {
        pressUpperHemisphereScript.enabled = pressLowerHemisphereScript.enabled = true;
        TimeManager.instance.enabled = true;

        canControl = true;
    }

    #endregion


}
