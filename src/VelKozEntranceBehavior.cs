/*
 * Plays VelKoz's entrance. On enable it forces lane 3, shakes the cameras, records the encounter
 * statistic and event, and starts the boss music with a delay. That delay is the entrance delay,
 * plus both entrance clip lengths, plus the title card's delay and arrival time. Once
 * timeToDelayEntrance passes, it shows the boss and plays the entrance animation once. It disables
 * itself after timeToShakeCamera, and the disable enables the title card.
 */
using UnityEngine;

public class VelKozEntranceBehavior : MonoBehaviour
{
	public float timeToDelayEntrance;
	
	public float cameraShakeSpeed;
	public float timeToShakeCamera;

	public tk2dSpriteAnimation velkozAnims;

	private float currentTime;
	
	private BossTitleCardBehavior titleCard;

	private float startAnimationTime;
	private float endAnimationTime;
	
	private bool hasStartedEntrance;
	
	void Awake ()
	{
		titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
	}
	
	void OnEnable()
	{
		currentTime = 0;
		
		ControlsManager.forcedLane = 3;
		
		CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0, cameraShakeSpeed, 0, timeToShakeCamera, cameraShakeSpeed);
		
		StatisticsManager.IncrementStatistic(StatisticsManager.numVelKozEncountersKey);
		EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));

		tk2dSpriteAnimationClip startClip = velkozAnims.GetClipByName("entrance_body_start");
		tk2dSpriteAnimationClip endClip = velkozAnims.GetClipByName("entrance_body_end");

		// Clip duration is frame count over fps. Example: 12 frames at 24 fps gives 0.5 seconds.
		startAnimationTime = (float)startClip.frames.Length / (float)startClip.fps;
		endAnimationTime = (float)endClip.frames.Length / (float)endClip.fps;

		// Example: delay 1, clips 0.5 and 0.75, title card 0.25 and 0.5 give a 3-second music
		// delay.
		BossManager.instance.StartBossMusic(timeToDelayEntrance + startAnimationTime + endAnimationTime + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);

		hasStartedEntrance = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		
		if (titleCard != null)
		{
			titleCard.enabled = true;
		}
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if (currentTime >= timeToDelayEntrance)
		{
			// The flag keeps the show-and-animate step to one frame even though this branch runs
			// every frame after the delay.
			if (!hasStartedEntrance)
			{
				VelKozAnimationController.instance.SetVisible(true);
				VelKozAnimationController.instance.PlayEntranceAnimation();
				
				hasStartedEntrance = true;
			}
			
			// Both times are measured from enable. If timeToShakeCamera is not greater than
			// timeToDelayEntrance, the behavior disables on the same frame the entrance starts.
			if (currentTime >= timeToShakeCamera)
			{
				enabled = false;
			}
		}
	}
}
