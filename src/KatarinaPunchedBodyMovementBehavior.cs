/*
 * Moves the boss along a knocked-down arc after a punch: x drifts at a speed that later eases to
 * zero, y follows verticalMovementCurve above the y held at enable, and sound cues fire once each
 * as elapsed time crosses fixed fractions of verticalMovementDuration. Movement and timers stop
 * while the boss animation controller reports a pause.
 */
using UnityEngine;

public class KatarinaPunchedBodyMovementBehavior : MonoBehaviour
{	
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
    private float currentTime;
    private bool firstBounce;
    private bool fourthBounce;
    private float originalYRelativeToCamera;
    private bool secondBounce;
    public float speed;
    public float timeToReachZeroSpeed;
    private bool thirdBounce;
    private float realTime;
    private float actualSpeed;
    private Transform myTransform;

    // Functions
    private void Awake()
    {
        this.myTransform = base.transform;
    }

    private void OnEnable()
    {
        this.firstBounce = false;
        this.secondBounce = false;
        this.thirdBounce = false;
        this.fourthBounce = false;
        this.currentTime = 0f;
        // Holds the world y at enable, the base that curve offsets are added to.
        this.originalYRelativeToCamera = this.myTransform.position.y;
        this.realTime = 0f;
        this.actualSpeed = this.speed;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (KatarinaAnimationController.instance.isPaused == false)
        {
            this.currentTime += Time.deltaTime;
            this.realTime += Time.deltaTime;
            if (this.realTime >= this.verticalMovementDuration)
            {
                // Lerp clamps its factor, which stays at or below 0 until realTime reaches
                // verticalMovementDuration + timeToReachZeroSpeed: with duration 1 and
                // timeToReachZeroSpeed 0.5, full speed lasts to 1.5 s, half speed at 1.75 s, zero
                // from 2 s.
                this.actualSpeed = Mathf.Lerp(this.speed, 0f, (this.realTime - this.verticalMovementDuration - this.timeToReachZeroSpeed) / this.timeToReachZeroSpeed);
            }
            float xPos = this.myTransform.position.x + (this.actualSpeed * Time.deltaTime);
            // With a duration of 0.8 s the cues fall at 0.56 s (0.7), 0.8 s (1.0), 1.0 s (1.25)
            // and 1.12 s (1.4).
            float relativeTime = this.currentTime / this.verticalMovementDuration;
            // Start getting up
            if (relativeTime >= .7f && this.firstBounce == false)
            {
                this.firstBounce = true;
                // The first cue depends on the current boss manager's health: above 0 it plays the
                // getting-up sound, otherwise another landing sound.
                if (BossManager.instance.currentManager.currentHealth > 0)
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
                }
                else
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
                }
            }
            // Hits the ground

            if (relativeTime >= 1f && this.secondBounce == false)
            {
                this.secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            // The three bounces
            if (relativeTime >= 1.25f && this.thirdBounce == false)
            {
                this.thirdBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            if (relativeTime >= 1.4f && this.fourthBounce == false)
            {
                this.fourthBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
			
            float yPos = this.originalYRelativeToCamera;
            // relativeTime keeps growing past 1, so the curve is also sampled over the bounce
            // span.
            float curveAmount = this.verticalMovementCurve.Evaluate(relativeTime);
            float destinationY = yPos + curveAmount;
            this.myTransform.position = new Vector3(xPos, destinationY, this.myTransform.position.z);
        }
    }
}
