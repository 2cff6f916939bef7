/*
 * Moves the boss's body after a punch. Horizontal motion runs at speed and later slows to zero,
 * while a vertical offset from verticalMovementCurve is added to the y captured on enable. Time is
 * measured in units of verticalMovementDuration, and landing sounds fire once each at 0.7, 1, 1.25
 * and 1.4. Ticks are skipped while the animation controller is paused, so neither clock advances.
 */
using UnityEngine;

public class VelKozPunchedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	
	public float timeToReachZeroSpeed;

	private Transform myTransform;
	
	private float currentTime;

	private float originalYRelativeToCamera;

	/// <summary>
	/// Each flag makes its bounce sound play only once per enable.
	/// </summary>
	private bool firstBounce;
	private bool secondBounce;
	private bool thirdBounce;
	private bool fourthBounce;

	private float realTime;

	private float actualSpeed;

	private void Awake()
	{
		myTransform = transform;
	}
	
	private void OnEnable()
	{
		firstBounce = false;
		secondBounce = false;
		thirdBounce = false;
		fourthBounce = false;

		currentTime = 0;
		
		originalYRelativeToCamera = myTransform.position.y;

		realTime = 0;

		actualSpeed = speed;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{
		if (VelKozAnimationController.instance.isPaused)
		{
			return;
		}

		currentTime += Time.deltaTime;

		realTime += Time.deltaTime;

		if (realTime >= verticalMovementDuration)
		{
			// Lerp clamps its factor, so speed holds at full until duration +
			// timeToReachZeroSpeed, then falls to zero over timeToReachZeroSpeed. Example: with
			// duration 1 and timeToReachZeroSpeed 0.5, speed is full until 1.5 s, half at 1.75 s
			// and zero from 2 s.
			actualSpeed = Mathf.Lerp(speed, 0, (realTime - verticalMovementDuration - timeToReachZeroSpeed) / timeToReachZeroSpeed);
		}

		float locationX = myTransform.position.x + (actualSpeed * Time.deltaTime);
		
		float normalizedCurrentTime = currentTime / verticalMovementDuration;

		if (normalizedCurrentTime >= 0.7f && !firstBounce)
		{
			firstBounce = true;

			// The first bounce plays the getting-up sound while the current manager still has
			// health, and the landing sound otherwise.
			if (BossManager.instance.currentManager.currentHealth > 0)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
			}
			else
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
		}

		if (normalizedCurrentTime >= 1 && !secondBounce)
		{
			secondBounce = true;

			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);				
		}

		if (normalizedCurrentTime >= 1.25f && !thirdBounce)
		{
			thirdBounce = true;

			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);						
		}
				
		if (normalizedCurrentTime >= 1.4f && !fourthBounce)
		{
			fourthBounce = true;

			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);					
		}
			
		float initialHeight = originalYRelativeToCamera;

		// The curve is sampled past 1 after verticalMovementDuration, so its shape there sets the
		// motion of the later bounces.
		float verticalMovement = verticalMovementCurve.Evaluate(normalizedCurrentTime);

		float finalHeight = initialHeight + verticalMovement;
		
		myTransform.position = new Vector3(locationX, finalHeight, myTransform.position.z);
	}
}
