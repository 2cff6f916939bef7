/*
 * Pushes a punched body forward in X at a speed that later decays to zero, while its Y follows a
 * curve offset from its starting Y, on the early soft update. Four bounce flags make each sound
 * play once per enable as curve progress passes fixed thresholds. The first bounce plays a
 * getting-up sound if the current boss still has health, otherwise a landing sound. The code here
 * never disables the component, so movement continues until something else turns it off.
 */
using UnityEngine;

public class TwitchPunchedBodyMovementBehavior : MonoBehaviour
{
    #region Public Properties
    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;
    public float timeToReachZeroSpeed;
    #endregion

    #region Private Properties
    private Transform myTransform;
    private float currentTime;
    private float originalYRelativeToCamera;
    private bool firstBounce, secondBounce, thirdBounce, fourthBounce;
    private float realTime, actualSpeed;
    #endregion

    #region Set Up Methods
    protected void Awake()
    {
        myTransform = transform;
    }

    protected void OnEnable()
    {
        firstBounce = false;
        secondBounce = false;
        thirdBounce = false;
        fourthBounce = false;
        currentTime = 0.0f;
        originalYRelativeToCamera = myTransform.position.y;
        realTime = 0.0f;
        actualSpeed = speed;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    protected void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }
    #endregion

    #region Update Methods
    private void SoftUpdate(GameObject dispatcher)
    {
        if (!TwitchAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;
            realTime += Time.deltaTime;
            if (realTime >= verticalMovementDuration)
            {
                // Mathf.Lerp clamps its factor. With verticalMovementDuration 1 and
                // timeToReachZeroSpeed 0.5, the factor is (realTime - 1.5) / 0.5, so it stays 0
                // until realTime reaches 1.5. Speed therefore holds at full from 1.0 to 1.5 and
                // then falls to zero at 2.0.
                actualSpeed = Mathf.Lerp(speed, 0.0f, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
            }
            float newX = myTransform.position.x + actualSpeed * Time.deltaTime;
            // currentTime is never capped, so percent keeps growing past 1. This is how the bounce
            // thresholds at 1.25 and 1.4 are reached.
            float percent = currentTime / verticalMovementDuration;
            if (percent >= 0.7f && !firstBounce)
            {
                firstBounce = true;
                if (BossManager.instance.currentManager.currentHealth > 0)
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
                }
                else
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
                }
            }
            if (percent >= 1.0f && !secondBounce)
            {
                secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            if (percent >= 1.25f && !thirdBounce)
            {
                thirdBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            if (percent >= 1.4f && !fourthBounce)
            {
                fourthBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }
            float originalY = originalYRelativeToCamera;
            float percentIncrease = verticalMovementCurve.Evaluate(percent);
            float newY = originalY + percentIncrease;
            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
    }
    #endregion
}
