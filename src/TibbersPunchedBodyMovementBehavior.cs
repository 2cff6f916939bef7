/*
 * Carries Tibbers back toward Annie after a punch, along an up-then-down arc at a constant
 * horizontal speed. Meanwhile his shadow's ground line slides from the player's shadow height to
 * Annie's. On enable, Annie plays her catching animation and her attacks stop. When the arc ends
 * the behaviour disables itself, and OnDisable puts Tibbers back in his running-small state,
 * clears Annie's isBeingHit, advances her phase and picks a new action.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

public class TibbersPunchedBodyMovementBehavior : MonoBehaviour
{
	public AnimationCurve arcUpCurve;
	public AnimationCurve arcDownCurve; // how fast tibbers travels in the y axis
	public float upMovementDuration;
	public float downMovementDuration; // how long tibbers travels in the y axis
	[HideInInspector] public float currentTime;
	float speed; // how fast tibbers moves horizontally
	Transform myTransform;
	float originalYRelativeToCamera,
		  arcUpDestinationY;
	ShadowBehavior shadow;
	float shadowBaseYPlayer;
	Transform annieShadow;
	
	
	void Awake()
	{
		myTransform = transform;
		shadow = GetComponent<ShadowBehavior>();
	}
	
	void OnEnable()
	{
		currentTime = 0;		
		arcUpDestinationY = 1f;
		
		// Spreads the gap to local x 0.11 over the whole arc: local x -0.89 with 0.5 seconds up
		// and 0.5 down gives 1 unit per second.
		speed = (0.11f - myTransform.localPosition.x) / (upMovementDuration + downMovementDuration);
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, 0.03f);
		
		originalYRelativeToCamera = myTransform.position.y;
		
		AnnieAnimationController.instance.PlayCatchingTibbersAnimation();
		AnnieBossManager.instance.StopAttacks();
		
		shadowBaseYPlayer = PlayerAnimationController.instance.ShadowY(false);
		annieShadow = BossManager.instance.currentBossObject.transform.FindChildRecursive("shadow");
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (TibbersAnimationController.instance != null)
		{
			TibbersAnimationController.instance.isGrown = false;
			
			TibbersAnimationController.instance.PlayRunningSmallAnimation(true);
			
			TibbersAnimationController.instance.ResetShadow();
		}
		
		if (AnnieBossManager.instance != null)
		{
			AnnieBossManager.instance.isBeingHit = false;
			AnnieBossManager.instance.IncrementPhase();
			AnnieBossManager.instance.SetNewAction();
		}
		
		if (AnnieAnimationController.instance != null)
		{
			AnnieAnimationController.instance.PlayRunningAnimation(true, true);
		}
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		float xDestination,
		      yArcDestination;
		
		xDestination = myTransform.position.x + (speed * Time.deltaTime);
		yArcDestination = 0f;
		if (currentTime <= upMovementDuration)
		{
			float percentTraveled,
				  absoluteY,
				  absoluteYModifier;
			percentTraveled = currentTime / (upMovementDuration);
			absoluteY = originalYRelativeToCamera;
			absoluteYModifier = arcUpCurve.Evaluate(percentTraveled);
			// Blends from the starting height to arcUpDestinationY: a curve value of 0 gives the
			// start height, and 1 gives 1.
			yArcDestination = ((arcUpDestinationY - absoluteY) * absoluteYModifier) + absoluteY;
		}
		else if (currentTime <= upMovementDuration + downMovementDuration)
		{
			float percentTraveled,
				  arcDownOriginY,
				  absoluteYModifier;
			percentTraveled = (currentTime - upMovementDuration) / downMovementDuration;
			arcDownOriginY = 0.15f;
			absoluteYModifier = arcDownCurve.Evaluate(percentTraveled);
			// Here a curve value of 1 gives 1, and 0 gives 0.15.
			yArcDestination = ((arcUpDestinationY - arcDownOriginY) * absoluteYModifier) + arcDownOriginY;
		}
		else
		{
			// Disabling runs OnDisable at once, but the rest of this tick still executes and
			// writes y 0 as the final position.
			enabled = false;
		}
		
		// Mathf.Lerp clamps at 1, so the shadow line ends at Annie's shadow height.
		shadow.baseY = Mathf.Lerp(shadowBaseYPlayer, annieShadow.position.y, (currentTime) / (upMovementDuration + downMovementDuration));
		myTransform.position = new Vector3(xDestination,
					                       yArcDestination,
					                       myTransform.position.z);
	}
}
