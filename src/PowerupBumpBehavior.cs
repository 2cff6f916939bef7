/*
 * After a bump, an unparented object is pushed right toward a point 1.45 ahead of the camera's x,
 * plus the aspect-ratio padding. The push lasts TIME_TO_RETURN_TO_RIGHT and eases to a stop over
 * its last fifth. The object then waits TIME_TO_WAIT_AFTER_BOUNCE and disables itself.
 * RunAlongTrackBehavior is on while the push runs. On disable it is turned off and
 * RunAwayFromPlayerBehavior is turned back on. A parented object plays only the bump sound, and
 * the component switches off.
 */
using UnityEngine;

public class PowerupBumpBehavior : MonoBehaviour
{
	private Transform myTransform;

	private Transform cameraTransform;

	private RunAwayFromPlayerBehavior run;

	public float speed;

	private float timeToLull;

	private float destinationXModifier;

	public bool canStartRunning;

	private RunAlongTrackBehavior runWithTrack;

	private float slowModifier;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = Camera.main.transform;
		run = GetComponent<RunAwayFromPlayerBehavior>();
		runWithTrack = GetComponent<RunAlongTrackBehavior>();
		// This speed is only a default; OnEnable recomputes it for unparented objects.
		speed = 2.1f / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
	}

	private void OnEnable()
	{
		if (myTransform.parent == null)
		{
			destinationXModifier = 1.45f;
			float x = cameraTransform.position.x;
			// Speed is the x gap to the destination over the return time; for example, a 3 unit
			// gap with a time of 1.5 gives 2 units per second.
			speed = Mathf.Abs(x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd - myTransform.position.x) / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
			timeToLull = Constants.instance.TIME_TO_WAIT_AFTER_BOUNCE;
			destinationXModifier = 1.45f;
			canStartRunning = true;
			runWithTrack.enabled = true;
			slowModifier = 1f;
			currentTime = 0f;
		}
		else
		{
			// The bump sound below still plays. The enabled check after it then skips registering
			// the update.
			base.enabled = false;
		}
		// Thresh and Nautilus have their own bump sounds; every other champion uses the Blitz
		// sound.
		switch (ChampionManager.instance.currentBaseChampion)
		{
		case Enums.BasePlayableChampions.Thresh:
			BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_BUMP_SOUND, 0.5f, null);
			break;
		case Enums.BasePlayableChampions.Nautilus:
			BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_BUMP_SOUND, 0.5f, null);
			break;
		default:
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_BUMP_SOUND, 0.5f, null);
			break;
		}
		if (base.enabled)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		// The run-away behaviour resumes only for an object that is not parented.
		if (myTransform.parent == null && run != null)
		{
			run.enabled = true;
		}
		if (runWithTrack.enabled)
		{
			runWithTrack.enabled = false;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// If the object becomes parented at any point, the bump ends.
		if (!(myTransform.parent == null))
		{
			base.enabled = false;
		}
		else
		{
			// Nothing advances, including the timer, while the game speed is zero or less.
			if (!canStartRunning || !(SpeedManager.instance.currentSpeed > 0f))
			{
				return;
			}
			float destinationX = cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			Vector3 destination = new Vector3(destinationX, myTransform.position.y, myTransform.position.z);
			currentTime += Time.deltaTime;
			float currentSpeed = speed;
			// The slowdown covers the last fifth of the time. With a time of 1.0, full speed holds
			// until 0.8 s; at 0.9 s, t is 0.5 and speed is halved. Lerp clamps t, so speed stays 0
			// once t passes 1.
			if (currentTime >= 4f * Constants.instance.TIME_TO_RETURN_TO_RIGHT / 5f)
			{
				float t = (currentTime - 4f * Constants.instance.TIME_TO_RETURN_TO_RIGHT / 5f) / (Constants.instance.TIME_TO_RETURN_TO_RIGHT / 5f);
				currentSpeed = Mathf.Lerp(speed, 0f, t);
			}
			// The multiplier is 2 - slowModifier, which is 1 with the value set on enable.
			myTransform.position = Vector3.MoveTowards(myTransform.position, destination, currentSpeed * Time.deltaTime * (2f - slowModifier));
			// The lull countdown starts only once the destination x is reached or speed has eased
			// to zero.
			if (myTransform.position.x < destination.x && !(currentSpeed == 0f))
			{
				return;
			}
			timeToLull -= Time.deltaTime;
			if (timeToLull <= 0f)
			{
				StandBehindBraumPickupCollisionBehavior pickup = GetComponent<StandBehindBraumPickupCollisionBehavior>();
				if (pickup != null)
				{
					// If the object has a StandBehindBraumPickupCollisionBehavior, its oldLane is
					// set to newLane when the bump finishes.
					pickup.oldLane = pickup.newLane;
				}
				base.enabled = false;
			}
		}
	}
}
