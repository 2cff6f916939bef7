/*
 * Flies a thrown venom cask for airTime seconds. X moves at a constant speed that covers
 * relativeLandXPos over the flight, and Y is the Twitch object's shadow height plus an air curve
 * value. On landing it starts the unspawn behaviour, hides shadow and glow, spawns a goop puddle
 * just above the landing point, stops track running and disables itself.
 */
using UnityEngine;

public class VenomCaskTossedMovementBehavior : MonoBehaviour
{
    #region Public Properties
    public float airTime;
    public float relativeLandXPos;
    public AnimationCurve airCurve;
    #endregion

    #region Private Properties
    private Transform myTransform;
    private RunAlongTrackBehavior run;
    private tk2dSpriteAnimator animator;
    private UnspawnAfterAnimationCompleteBehavior unspawn;
    private Transform twitchTransform;
    private GameObjectPool venomCaskGoopPool;
    private float currentTime;
    private float airSpeed, destinationY;
    private ShadowBehavior shadow;
    private MeshRenderer shadowMesh, glowMesh;
    #endregion

    #region Set Up
    protected void Awake()
    {
        myTransform = transform;
        run = GetComponent<RunAlongTrackBehavior>();
        animator = GetComponent<tk2dSpriteAnimator>();
        unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
        venomCaskGoopPool = PrefabManager.instance.ObjectPool("venomCaskGoop");
        shadow = GetComponent<ShadowBehavior>();
        shadowMesh = myTransform.Find("shadow").GetComponent<MeshRenderer>();
        glowMesh = myTransform.Find("glow").GetComponent<MeshRenderer>();

    }

    protected void OnEnable()
    {
        GameObject currentBoss = BossManager.instance.currentBossObject;

        // When another boss is current, the Twitch object is looked up in the scene by its clone
        // name.
        if (BossManager.instance.currentBoss != Enums.BossType.Twitch)
        {
            currentBoss = GameObject.Find("twitchNasher(Clone)");
        }
        twitchTransform = currentBoss.transform;
        currentTime = 0.0f;
        // relativeLandXPos 2.5 with airTime 0.5 gives 5 units per second.
        airSpeed = relativeLandXPos / airTime;
        animator.Play("venom_cask_thrown");
        shadowMesh.enabled = true;
        // The Twitch shadow's Y serves as the ground line for both the cask's shadow and its
        // landing height.
        shadow.baseY = destinationY = twitchTransform.FindChildRecursive("shadow").position.y;
        run.enabled = true;
        BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_VENOM_CASK_SOUND);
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
        currentTime += Time.deltaTime;
        float newX = myTransform.position.x + airSpeed * Time.deltaTime;
        // The curve is sampled by the fraction of air time elapsed, 0 to 1 over the flight, and a
        // curve value of 0 puts the cask at the shadow's height.
        float newY = destinationY + airCurve.Evaluate(currentTime / airTime);
        myTransform.position = new Vector3(newX, newY, myTransform.position.z);

        if (currentTime >= airTime)
        {
            unspawn.enabled = true;
            shadowMesh.enabled = false;
            glowMesh.enabled = false;
            venomCaskGoopPool.Spawn(new Vector3(myTransform.position.x, myTransform.position.y + 0.05f, 0.001f));
            run.enabled = false;
            enabled = false;
        }
    }
    #endregion
}
