/*
 * Moves a knocked-back body each soft update. X advances at a speed that eases to zero after
 * verticalMovementDuration, and y is the starting y plus verticalMovementCurve evaluated at
 * elapsed time over that duration. As the stage passes 0.7, 1, 1.25 and 1.4 it plays one sound
 * each, once per enable, tracked by the bounce flags. Frames where Veigar's animation controller
 * is paused are skipped whole, so neither timer advances.
 */
using UnityEngine;

public class VeigarPunchedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	public float timeToReachZeroSpeed;

	private Transform myTransform;
	private float currentTime;
	private float originalYRelativeToCamera;
	private bool firstBounce = false;
	private bool secondBounce = false;
	private bool thirdBounce = false;
	private bool fourthBounce = false;

	private float realTime,
				  actualSpeed;
	
	void Awake ()
	{
		myTransform = transform;
	}
	
	void OnEnable()
	{
		firstBounce = false;
		secondBounce = false;
		thirdBounce = false;
		fourthBounce = false;

		currentTime = 0;
		// Captured once per enable, and every curve offset is added to this y.
		originalYRelativeToCamera = myTransform.position.y;
		
		realTime = 0;
		
		actualSpeed = speed;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
        if (!VeigarAnimationController.instance.isPaused)
        {
            currentTime += Time.deltaTime;
            realTime += Time.deltaTime;

            if (realTime >= verticalMovementDuration)
            {
                // Mathf.Lerp clamps t to 0..1, so full speed holds until verticalMovementDuration
                // + timeToReachZeroSpeed and reaches 0 one timeToReachZeroSpeed later. Example:
                // duration 1, timeToReachZeroSpeed 0.5, realTime 1.75 gives t 0.5 and half speed.
                actualSpeed = Mathf.Lerp(speed, 0, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
            }

            float newX = myTransform.position.x + actualSpeed * Time.deltaTime,
                stage = (currentTime / verticalMovementDuration),
                yRelative = originalYRelativeToCamera,
                yOffset = verticalMovementCurve.Evaluate(stage),
                newY = yRelative + yOffset;


            if (stage >= 0.7f && !firstBounce)
            {
                firstBounce = true;
                // The first bounce plays the getting-up sound if the current boss still has
                // health, otherwise a landing sound.
                if (BossManager.instance.currentManager.currentHealth > 0)
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
                }
                else
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
                }
            }

            if (stage >= 1f && !secondBounce)
            {
                secondBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }

            if (stage >= 1.25f && !thirdBounce)
            {
                thirdBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }

            if (stage >= 1.4f && !fourthBounce)
            {
                fourthBounce = true;
                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
            }


            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
	}
}
