/*
 * Moves Tibbers at a constant horizontal speed while his height follows verticalMovementCurve
 * above the height he had on enable, as a throw arc. Nothing here ends the movement. It runs until
 * disabled elsewhere and freezes while Tibbers' animation is paused.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

public class TibbersTossedBodyMovementBehavior : MonoBehaviour
{
	public float speed; // how fast tibbers moves horizontal
	public AnimationCurve verticalMovementCurve; // the speed tibbers jumps with
	public float verticalMovementDuration; // time that the vertical movement lasts for
	Transform myTransform;
	float currentTime;
	float originalYRelativeToCamera;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void OnEnable()
	{
		currentTime = 0f;
		originalYRelativeToCamera = myTransform.position.y;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		if (!TibbersAnimationController.instance.isPaused)
		{
			currentTime += Time.deltaTime;
			
			float xDestination,
				  percentTraveled,
				  absoluteY,
				  absoluteYModifier,
				  newY;
			xDestination = myTransform.position.x + (speed * Time.deltaTime);
			// This keeps growing past 1 after verticalMovementDuration, so the curve is then read
			// past 1.
			percentTraveled = currentTime / verticalMovementDuration;
			absoluteY = originalYRelativeToCamera;
			absoluteYModifier = verticalMovementCurve.Evaluate(percentTraveled);
			newY = absoluteY + absoluteYModifier;
			
			myTransform.position = new Vector3(xDestination,
				                               newY,
				                               myTransform.position.z);
		}
	}
}
