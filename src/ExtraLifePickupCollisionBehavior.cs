using UnityEngine;

/// <summary>
/// Grabbable extra life. While loose, touching the player's hit box bumps it away. Once it is attached
/// to the hook, touching the player activates it: DestroySelf then gives back a life, or pays
/// EXTRA_LIFE_PICKUP_GOLD when the lives are full.
/// </summary>
public class ExtraLifePickupCollisionBehavior : GrabbableCollisionBehavior
{
    public bool hasStartedSqueeze;
    public bool hasBeenPulled;

    private Transform myTransform;
    private GameObjectPool pool;
    private bool hasCollided;
    private bool hasActivated;
    private RunAwayFromPlayerBehavior run;
    private PowerupBumpBehavior bump;
    private ShadowBehavior shadow;
    private tk2dSpriteAnimator animator;

    void Awake()
    {
        myTransform = transform;
        // Pooled instances carry a "(Clone)" suffix, which is stripped to find their own pool. If
        // no pool is found, DestroySelf falls back to Destroy.
        pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
        run = GetComponent<RunAwayFromPlayerBehavior>();
        bump = GetComponent<PowerupBumpBehavior>();
        shadow = GetComponent<ShadowBehavior>();
        animator = myTransform.Find("sprite").GetComponent<tk2dSpriteAnimator>();
    }

    /// <summary>
    /// Pooled objects are reused and Awake runs only once, so per-life state is reset here.
    /// </summary>
    void OnEnable()
    {
        hasStartedSqueeze = false;
        hasBeenPulled = false;
        hasCollided = false;
        hasActivated = false;
    }

    void OnTriggerStay(Collider trig)
    {
        if (trig.name.Contains("poro hit box"))
        {
            if (!hasActivated)
            {
                if (!hasCollided)
                {
                    hasCollided = true;
                    // A parent is set only by PrepSqueeze (the grab), so a parented pickup
                    // activates instead of being bumped.
                    if (myTransform.parent != null)
                    {
                        hasActivated = true;
                    }
                    else if (!bump.enabled)
                    {
                        run.enabled = false;
                        bump.enabled = true;
                        EventManager.instance.QueueEvent(new PowerupBumpedEvent(gameObject));
                    }
                }
            }
            else
            {
                // Collected once it is no more than one hit-box width past the hit box.
                if (myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x)
                {
                    DestroySelf(true);
                }
            }
        }
    }

    void OnTriggerExit(Collider trig)
    {
        hasCollided = false;
    }

    public override void PrepSqueeze(Transform grab)
    {
        if (!hasStartedSqueeze)
        {
            hasStartedSqueeze = true;
            run.enabled = false;
            shadow.followParent = false;
            shadow.followBlitz = true;
            myTransform.parent = grab;
            myTransform.localPosition = new Vector3(0, 0, 0.01f);
            animator.StopAndResetFrame();
            hasCollided = false;
        }
    }

    public override void SqueezeSelf()
    {
    }

    public override void PullSelf(bool fromPowerup = false)
    {
        hasBeenPulled = true;
    }

    /// <summary>
    /// Removes itself from its lane, refilling the lane when it is left empty. With activate set,
    /// a life is added at once and its icon flies to the lives bar, which shows it on arrival.
    /// </summary>
    public void DestroySelf(bool activate = true)
    {
        SpawnManager spawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
        spawn.laneContents.Remove(gameObject);
        if (spawn.laneContents.Count <= 0)
        {
            spawn.SpawnNewRow(false, false, false);
        }
        myTransform.parent = null;

        if (activate)
        {
            if (HealthManager.instance.lives < Constants.instance.MAX_LIVES)
            {
                HealthManager.instance.lives++;

                // Like the lost-life indicator, the icon starts at its offset from the camera.
                Vector3 difference = myTransform.position - Camera.main.transform.position;
                GameObject life = PrefabManager.instance.ObjectPool("extraLife").Spawn(new Vector3(difference.x, difference.y, 0.0f), Quaternion.identity);
                ExtraLifeMovementBehavior lifeMovement = life.GetComponent<ExtraLifeMovementBehavior>();
                lifeMovement.enabled = false;
                // Toggling off then on reruns OnEnable so the pooled icon restarts its flight.
                lifeMovement.enabled = true;
            }
            else
            {
                CurrencyManager.instance.currentGold += Constants.instance.EXTRA_LIFE_PICKUP_GOLD;
            }
            BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_EXTRA_LIFE_SOUND);
        }

        EventManager.instance.QueueEvent(new PowerupLostEvent(gameObject));
        if (pool != null)
        {
            pool.Unspawn(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        PlayerAnimationController.instance.doorState = 3;
        hasStartedSqueeze = false;
        hasBeenPulled = false;
    }
}
