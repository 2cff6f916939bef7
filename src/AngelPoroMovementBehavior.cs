/*
 * Runs a guardian angel's revive sequence as a staged timer. On enable the angel flies to a spot
 * set relative to the camera. On arrival it waits, shoots an arrow and waits again, then resumes
 * the game. Next it picks a random lane from 1 to 5 whose newest entry is a poro and flies
 * offscreen toward that poro, sliding its shadow down to lane height. On that second arrival it
 * spawns an Angel-type poro beside the followed one and returns itself to its pool. The flags
 * isReadyToShootArrow, hasShotArrow and hasMovedToJoinLane mark the stages, and currentTime counts
 * seconds within the current stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class AngelPoroMovementBehavior : MonoBehaviour
{
    /// <summary>
    /// Offset from the camera where the angel stops to shoot; OnEnable moves its x left by the
    /// aspect-ratio distanceToAdd.
    /// </summary>
    public Vector3 shootDestination;
    public float timeToReachSpotToShoot;
    public float timeToWaitBeforeShooting;
    public float timeToWaitAfterShooting;
    public float timeToGoOffScreen;
    [HideInInspector]
    public int lane;

    private Transform myTransform;
    private MoveToPositionRelativeToTargetBehavior relativeMovement;
    private OscillatingMovementBehavior oscillatingMovement;
    private tk2dSprite sprite;
    private tk2dSpriteAnimator animator;
    private ShadowBehavior shadow;
    private Transform cameraTransform;

    private GameObject poroPrefab;

    private GameObjectPool arrowPool;
    private GameObjectPool poroPool;

    private GuardianAngelBehavior guardianAngel;

    /// <summary>
    /// Seconds counted by SoftUpdate; it is reset to zero on arrival at the shooting spot and again
    /// when the arrow is fired.
    /// </summary>
    private float currentTime;

    private bool isReadyToShootArrow;
    private bool hasShotArrow;

    private bool hasMovedToJoinLane;
    /// <summary>
    /// Start and end of the shadow's y interpolation while the angel flies offscreen toward the
    /// chosen lane.
    /// </summary>
    private float initialShadowY;
    private float finalShadowY;

    private int laneToJoin;
    private Transform poroToFollow;

    private void Awake()
    {
        this.myTransform = this.transform;
        this.relativeMovement = this.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        this.oscillatingMovement = this.GetComponent<OscillatingMovementBehavior>();
        this.sprite = this.GetComponent<tk2dSprite>();
        this.animator = this.GetComponent<tk2dSpriteAnimator>();
        this.shadow = this.GetComponent<ShadowBehavior>();

        this.cameraTransform = Camera.main.transform;

        this.arrowPool = PrefabManager.instance.ObjectPool("angelPoroArrow");
        this.poroPool = PrefabManager.instance.ObjectPool("poro");
        // The prefab is read only for the height of its "shadow" child when the final shadow y is
        // worked out.
        this.poroPrefab = this.poroPool.GetPrefab();

        this.guardianAngel = ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>();
    }

    private void OnEnable()
    {
        // Setup the position movement
        this.relativeMovement.enabled = false;

        this.relativeMovement.target = this.cameraTransform;
        this.relativeMovement.relativeDestination = this.shootDestination;
        // For example, a shootDestination.x of 1.2 with distanceToAdd 0.3 gives a relative x of
        // 0.9.
        this.relativeMovement.relativeDestination.x += -GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
        this.relativeMovement.timeToArriveAtDestination = this.timeToReachSpotToShoot;
        this.relativeMovement.OnArrival += ShootArrow;

        this.relativeMovement.enabled = true;

        this.oscillatingMovement.enabled = false;

        // The shadow stops following the angel and stays at the current world y of the "shadow"
        // child until SoftUpdate moves it.
        this.shadow.followParent = false;
        this.shadow.baseY = this.myTransform.Find("shadow").position.y;

        // Start the flying
        this.animator.PlayFrom("angel_fly", 0);

        this.currentTime = 0;

        this.isReadyToShootArrow = false;
        this.hasShotArrow = false;
        this.hasMovedToJoinLane = false;

        // The same method is registered for both the soft update and the soft pause update type,
        // so the sequence is also driven through the soft-pause handler.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    /// <summary>
    /// Handler for the first arrival. It unsubscribes itself so a later arrival goes only to
    /// JoinLane, starts the hover oscillation, mirrors the sprite with an x scale of -1 and starts
    /// the pre-shot clip.
    /// </summary>
    private void ShootArrow(GameObject e)
    {
        this.relativeMovement.OnArrival -= ShootArrow;

        this.oscillatingMovement.enabled = true;

        this.sprite.scale = new Vector3(-1, 1, 1);
        this.animator.PlayFrom("angel_shoot_start", 0);

        this.currentTime = 0;
        this.isReadyToShootArrow = true;
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    /// <summary>
    /// Checks the stages from last to first. Before the shot it waits timeToWaitBeforeShooting
    /// after arrival and then fires. After the shot it waits timeToWaitAfterShooting and then sets
    /// up the lane leg. During the lane leg it only moves the shadow.
    /// </summary>
    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;

        if (this.hasShotArrow)
        {
            if (!this.hasMovedToJoinLane)
            {
                // Wait after shooting
                if (this.currentTime >= this.timeToWaitAfterShooting)
                {
                    // Resume the game (once: the angel may wait below)
                    if (this.guardianAngel.enabled)
                        this.guardianAngel.ResumeGame();
                    // Removes the mirroring that ShootArrow applied.
                    this.sprite.scale = Vector3.one;

                    // Find a poro to race with; until a lane from 1 to 5 ends with one, the angel
                    // waits and looks again next frame.
                    if (System.Array.FindIndex(LaneManager.instance.spawns, 1, 5, spawn => spawn.laneContents.Count > 0 && spawn.laneContents[spawn.laneContents.Count - 1].name.Contains("poro")) < 0)
                        return;
                    this.laneToJoin = 1;
                    List<GameObject> contents;
                    // Random.Range with ints excludes the upper bound, so this tries lanes 1 to 5
                    // until one ends with a poro, which the check above makes sure of.
                    do
                    {
                        this.laneToJoin = Random.Range(1, 6);
                        contents = LaneManager.instance.spawns[this.laneToJoin].laneContents;
                    }
                    while (contents.Count <= 0 || !contents[contents.Count - 1].name.Contains("poro"));

                    this.poroToFollow = contents[contents.Count - 1].transform;

                    // Go offscreen
                    this.relativeMovement.enabled = false;

                    this.relativeMovement.target = this.cameraTransform;
                    // The target x is 2 in front of the camera, and the target y is taken from the
                    // followed poro's position.
                    this.relativeMovement.relativeDestination = new Vector3(2, this.poroToFollow.position.y, 0);
                    this.relativeMovement.timeToArriveAtDestination = this.timeToGoOffScreen;
                    this.relativeMovement.OnArrival += JoinLane;

                    this.relativeMovement.enabled = true;

                    // Turn off the oscillator
                    this.oscillatingMovement.enabled = false;

                    // Every arrow from the angel's arrow pool is returned before the angel leaves.
                    this.arrowPool.UnspawnAll();

                    this.hasMovedToJoinLane = true;

                    this.initialShadowY = this.shadow.baseY;
                    // Lane world y plus the y of the poro prefab's shadow child, so the shadow
                    // ends at the height a poro's shadow would have in that lane.
                    this.finalShadowY = LaneManager.instance.lanes[this.laneToJoin].transform.position.y + this.poroPrefab.transform.Find("shadow").position.y;
                }
            }
            else
            {
                // Mathf.Lerp clamps its fraction to 0..1. With initialShadowY 0.2, finalShadowY
                // -0.4 and half of timeToGoOffScreen elapsed after the mover's delay, baseY is
                // -0.1.
                if (this.relativeMovement.canStart)
                    this.shadow.baseY = Mathf.Lerp(this.initialShadowY, this.finalShadowY, (this.currentTime - this.relativeMovement.delay) / this.timeToGoOffScreen);
            }
        }
        else
        {
            // Wait to be in the correct position
            if (this.isReadyToShootArrow)
            {
                // Wait before shooting
                if (this.currentTime >= this.timeToWaitBeforeShooting)
                {
                    this.hasShotArrow = true;

                    // Shoot the arrow
                    this.animator.PlayFrom("angel_shoot_end", 0);
                    // OnShootAnimationComplete removes this subscription on the first completion
                    // it receives.
                    this.animator.AnimationCompleted += OnShootAnimationComplete;
                    Transform arrow = this.arrowPool.Spawn(this.myTransform.position).transform;
                    // Translate works in the arrow's own space by default, so this fixed offset is
                    // applied along its local axes.
                    arrow.Translate(-0.16252f, 0.118691f, -0.00001f);

                    this.currentTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Removes itself at the first completion of any clip, and returns to the fly loop only when
    /// that clip is angel_shoot_end.
    /// </summary>
    private void OnShootAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        this.animator.AnimationCompleted -= OnShootAnimationComplete;

        if (clip.name == "angel_shoot_end")
            this.animator.PlayFrom("angel_fly", 0);
    }

    /// <summary>
    /// Handler for the offscreen arrival. It spawns a poro 0.3 units ahead in x of the followed one
    /// and resets it as an Angel special poro with the followed poro's speed type. It appends the
    /// new poro to the lane's contents, which makes it the newest entry. Then it clears the
    /// guardian angel's reviving flag and returns this object to the pool named after it without
    /// "(Clone)".
    /// </summary>
    private void JoinLane(GameObject e)
    {
        this.relativeMovement.OnArrival -= JoinLane;
        
        GameObject newPoro = this.poroPool.Spawn(this.poroToFollow.position + new Vector3(0.3f, 0, 0));

        SpawnManager spawner = LaneManager.instance.spawns[this.laneToJoin];

        PoroSpawn poroSpawn = spawner.poroSpawn as PoroSpawn;

        poroSpawn.ResetPoro(newPoro, Enums.SpecialPoroType.Angel, this.poroToFollow.GetComponent<RunAwayFromPlayerBehavior>().speedType, this.laneToJoin, 0, false);

        PoroSpawn.InitializePoro(newPoro);

        newPoro.GetComponent<RunAwayFromPlayerBehavior>().isComingBackFromRevive = true;

        spawner.laneContents.Add(newPoro);

        this.guardianAngel.isReviving = false;
        PrefabManager.instance.ObjectPool(this.myTransform.name.Replace("(Clone)", string.Empty)).Unspawn(this.gameObject);
    }
}
