/*
 * Moves Tibbers in a jump from where he is to destinationXRelativeToPlayer from the player over
 * verticalMovementDuration, with height taken from verticalMovementCurve. On landing it shakes the
 * cameras, sets y to 0 and enables AdjustZPositionBasedOnYPosition and TibbersBehavior. He then
 * either follows Annie or runs along the track, and the behaviour asks AnnieBossManager for a new
 * action before disabling itself. Time stands still while Annie's animation is paused.
 */
using System;

using UnityEngine;
using Random = UnityEngine.Random;

public class TibbersGrowingMovementBehavior : MonoBehaviour
{
	public float destinationXRelativeToPlayer;
	public float speed; // how fast tibbers moves horizontal
	public AnimationCurve verticalMovementCurve; // the speed tibbers jumps with
	public float verticalMovementDuration; // time that the vertical movement lasts for
	Transform myTransform;
	Transform playerTransform;
	float currentTime;
	float originalXRelativeToPlayer;
	float originalYRelativeToCamera;
	
	void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
	}
	
	void OnEnable()
	{
		currentTime = 0f;
		myTransform.parent = null;
		// The start is stored as an offset from the player, so the path keeps pace with the player
		// as the player moves.
		originalXRelativeToPlayer = myTransform.position.x - playerTransform.position.x;
		originalYRelativeToCamera = myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		if (!AnnieAnimationController.instance.isPaused)
		{
			currentTime += Time.deltaTime;
			
			float destinationX,
				  percentTraveled,
				  absoluteY,
				  absoluteYModifier,
				  newY;
			// Mathf.Lerp clamps its fraction at 1. Starting 1 behind the player with a destination
			// of 2, the halfway point is 0.5 ahead of the player's current x.
			destinationX = Mathf.Lerp(originalXRelativeToPlayer, destinationXRelativeToPlayer, currentTime / verticalMovementDuration) + playerTransform.position.x;
			percentTraveled = currentTime / verticalMovementDuration;
			absoluteY = originalYRelativeToCamera;
			absoluteYModifier = verticalMovementCurve.Evaluate(percentTraveled);
			// The arc is 1.5 times lower for a destination at or right of the player than for one
			// to the left.
			newY = absoluteY + (absoluteYModifier / (destinationXRelativeToPlayer < 0 ? 1f : 1.5f));
			
			myTransform.position = new Vector3(destinationX,
				                               newY,
				                               myTransform.position.z);
			
			if (currentTime >= verticalMovementDuration)
			{
				// Camera shake
				float cameraShakeForce;
				cameraShakeForce = 0.01f;
			    CameraManager.instance.ShakeCameras(
				0f, false, true, false,
				0f,
				cameraShakeForce,
				0f,
				0.2f,
				cameraShakeForce / 10f,
				false, false, false);
				// Forcing y to 0 also covers the last tick, where percentTraveled can pass 1.
				myTransform.position = new Vector3(myTransform.position.x, 0f, myTransform.position.z);
				myTransform.parent = null;
				
				TibbersAnimationController.instance.ResetShadow();
				TibbersAnimationController.instance.PlayRunningBigAnimation();
				
				GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;
				GetComponent<TibbersBehavior>().enabled = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CRASHES_INTO_WALL_SOUND, 0.5f);
				// Only a positive destination follows Annie; zero or negative runs along the
				// track.
				if (destinationXRelativeToPlayer > 0)
				{
					FollowTargetScript follow = GetComponent<FollowTargetScript>();
					follow.target = BossManager.instance.currentBossObject.transform;
					follow.enabled = true;
				}
				else
				{
					GetComponent<RunAlongTrackBehavior>().enabled = true;
				}
				AnnieBossManager.instance.SetNewAction();
				enabled = false;
			}
		}
	}
}
