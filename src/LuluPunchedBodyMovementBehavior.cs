/*
 * Moves Lulu's body after a punch: a horizontal drift that slows to zero, plus a height offset
 * taken from an animation curve. It plays a sound at four points along the curve. When Lulu's
 * health is zero, it also starts petal emission and spawns a petal hit box that follows the body.
 * Time advances only while the Lulu animation controller is not paused, so a pause freezes the
 * whole motion.
 */
using UnityEngine;

public class LuluPunchedBodyMovementBehavior : MonoBehaviour
{
    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
    public float timeToReachZeroSpeed;

    private Transform myTransform;

    private float currentTime;
    private float originalYRelativeToCamera;
    private Transform petalsTransform;
    private ParticleSystem petals;
    /// <summary>
    /// The four bounce flags make each sound play once per enable. OnEnable resets them.
    /// </summary>
    private bool firstBounce;
    private bool secondBounce;
    private bool thirdBounce;
    private bool fourthBounce;
    private float realTime;
    private float actualSpeed;
    private GameObjectPool petalHitBoxPool;


    private void Awake()
    {
        myTransform = transform;
        petalsTransform = myTransform.FindChildRecursive("petals");
        petals = petalsTransform.GetComponent<ParticleSystem>();
        petalHitBoxPool = PrefabManager.instance.ObjectPool("luluPetalHitBox");
    }

    void OnEnable() {
        firstBounce = false;
        secondBounce = false;
        thirdBounce = false;
        fourthBounce = false;
        currentTime = 0f;
        // The starting height is read once here. Each frame's y is this base plus the curve value,
        // so the curve is an absolute offset and does not accumulate.
        originalYRelativeToCamera = myTransform.position.y;
        realTime = 0f;
        actualSpeed = speed;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher) {
        if(!LuluAnimationController.instance.isPaused) {
            currentTime += Time.deltaTime;
            realTime += Time.deltaTime;
            if(realTime >= verticalMovementDuration) {
                // Mathf.Lerp clamps its factor to the range 0 to 1, so full speed holds until
                // realTime reaches verticalMovementDuration plus timeToReachZeroSpeed, and speed
                // reaches zero at duration plus twice that time. For example, with duration 1 and
                // timeToReachZeroSpeed 0.5, speed is full at 1.5 s, half at 1.75 s and zero at 2.0
                // s.
                actualSpeed = Mathf.Lerp(speed, 0f, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
            }
            float x= myTransform.position.x + actualSpeed * Time.deltaTime;
            // The interpolant goes past 1 after verticalMovementDuration. The bounce thresholds
            // are fractions of that duration: with a duration of 2, sounds play at 1.4 s, 2 s, 2.5
            // s and 2.8 s.
            float interpolant = currentTime / verticalMovementDuration;
            if(interpolant >= 0.7f  && !firstBounce) {
                firstBounce = true;
                // Only the first bounce depends on the boss's remaining health. It plays the
                // getting-up sound when health is above zero and the landing sound otherwise.
                if(BossManager.instance.currentManager.currentHealth > 0) {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND, 1f);
                } else {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
                }
            }
            if(interpolant >= 1f && !secondBounce) {
                secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            if(interpolant >= 1.25f && !thirdBounce) {
                thirdBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            if(interpolant >= 1.4f && ! fourthBounce) {
                fourthBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            float originalY = originalYRelativeToCamera;
            float deltaY = verticalMovementCurve.Evaluate(interpolant);
            float y = originalY + deltaY;
            myTransform.position = new Vector3(x, y, myTransform.position.z);
            if(LuluBossManager.instance.currentHealth <= 0) {
                // The emission flag itself works as the once-only guard. The hit box spawns only
                // on the frame emission turns on, and nothing in this class turns emission off.
                if(interpolant >= 0.025f && !petals.enableEmission) {
                    petals.enableEmission = true;
                    // The hit box starts at the shadow child's position, 0.1 lower. Its follow
                    // script is disabled while its target is set and then enabled again.
                    GameObject spawnedObject = petalHitBoxPool.Spawn(myTransform.FindChildRecursive("shadow").position, Quaternion.identity);
                    spawnedObject.transform.Translate(0f, -0.1f, 0f);
                    FollowTargetScript follow = spawnedObject.GetComponent<FollowTargetScript>();
                    follow.enabled = false;
                    follow.target = myTransform;
                    follow.enabled = true;
                }
            }
        }
    }
}
