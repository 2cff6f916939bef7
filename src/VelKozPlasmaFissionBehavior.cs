/*
 * Runs the plasma fission loop. For each shot it tracks the player with FollowPlayerBehavior for a
 * set time, then hands off to the charge component. It waits until ableToPerformShot is set again,
 * which the fire component does when it disables. After numTimesToShoot shots it waits
 * timeToWaitAfterShots, asks the boss manager for a new action and disables itself.
 */
using UnityEngine;

public class VelKozPlasmaFissionBehavior : MonoBehaviour
{
	public int numTimesToShoot;
	public float timeToTrack;
	public float followSpeed;
	public float timeToWaitAfterShots;

	[HideInInspector]
	public bool ableToPerformShot;
	
	public float modifier;
	
	private float modifiedTimeToTrack;

	private FollowPlayerBehavior follow;
	private VelKozChargePlasmaFissionBehavior charge;

	private int numTimesShot;
	private float currentTimeTracked;
	private float currentTimeWaiting;

	private void Awake()
	{
		follow = GetComponent<FollowPlayerBehavior>();
		charge = GetComponent<VelKozChargePlasmaFissionBehavior>();
	}

	private void OnEnable()
	{
		ableToPerformShot = false;

		numTimesShot = 0;

		currentTimeTracked = 0;
		currentTimeWaiting = 0;

		// The modifier shortens tracking and speeds following. For example, modifier 0.2 with
		// timeToTrack 2 and followSpeed 3 gives 1.6 s of tracking and a ySpeed of 3.6.
		modifiedTimeToTrack = timeToTrack * (1 - modifier);
		
		follow.ySpeed = followSpeed * (1 + modifier);

		follow.enabled = false;		
		charge.enabled = false;

		ableToPerformShot = true;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if (follow != null)
		{
			follow.enabled = false;
		}
		
		if (charge != null)
		{
			charge.enabled = false;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!ableToPerformShot)
		{
			return;
		}

		if (!follow.enabled)
		{
			numTimesShot++;

			// numTimesShot counts each start of tracking. With numTimesToShoot 3, counts 1 to 3
			// start shots and count 4 begins the final wait.
			if (numTimesShot > numTimesToShoot)
			{
				currentTimeWaiting += Time.deltaTime;

				if (currentTimeWaiting >= timeToWaitAfterShots)
				{
					VelKozBossManager.instance.SetNewAction();

					enabled = false;
				}
			}
			else
			{
				follow.enabled = true;

				currentTimeTracked = 0;
			}
		}
		else if (follow.enabled)
		{
			currentTimeTracked += Time.deltaTime;

			if (currentTimeTracked >= modifiedTimeToTrack)
			{
				follow.enabled = false;

				charge.enabled = true;

				// The loop pauses until the fire component sets ableToPerformShot again.
				ableToPerformShot = false;
			}
		}
	}
}
