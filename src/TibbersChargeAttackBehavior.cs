/*
 * Drives Tibbers' charge at the player in three stages. After timeToWaitBeforeCharging it plays
 * the prep animation and removes the warning shown on enable. Once isReadyToCharge is set outside
 * this class, it moves along a vertical arc to a point half a unit from the player on Tibbers'
 * side. After hasAttacked is set, it walks back to a remembered spot. Reaching that spot sets
 * TibbersBehavior.ableToPerformCharge and disables the behaviour; its OnDisable restores the
 * starting height and shadow.
 */
using System;
using System.Linq;

using UnityEngine;

using Random = UnityEngine.Random;

public class TibbersChargeAttackBehavior : MonoBehaviour
{
	public float timeToWaitBeforeCharging;
	public float chargeSpeed;
	public float returnSpeed;
	public AnimationCurve verticalMovementCurve;
	[HideInInspector] public bool isReadyToCharge;
	[HideInInspector] public bool hasAttacked;
	float attackX;
	float attackZ;
	// where tibbers should stop when returning to his last position
	float returnX,
		  returnZ;
	Transform myTransform;
	Transform annieTransform,
			  playerTransform,
			  cameraTransform;
	TibbersBehavior tibbersBehavior;
	ShadowBehavior shadow;
	float originalY,
		  currentTime;
	bool canStart;
	GameObject warning;
	GameObjectPool warningPool;
	// Use this for initialization
	void Awake()
	{
		myTransform = transform;
		// Read once in Awake, so Annie must already be the current boss when this component wakes.
		annieTransform = BossManager.instance.currentBossObject.transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;
		tibbersBehavior = GetComponent<TibbersBehavior>();
		shadow = GetComponent<ShadowBehavior>();
		warningPool = PrefabManager.instance.ObjectPool("warning");
	}
	
	void OnEnable()
	{
		isReadyToCharge = false;
		hasAttacked = false;
		// Tibbers stops on the side he comes from: left of the player gives -0.5, right gives 0.5.
		attackX = myTransform.position.x < playerTransform.position.x ? -0.5f : 0.5f;
		attackZ = myTransform.position.z - 0.1f;
		
		// From the left, the return point is kept as an offset from the camera; from the right, as
		// the distance from Annie. Either way it follows them as they move. With Tibbers at x 3
		// and the camera at 1, returnX is 2, which becomes x 7 once the camera is at 5.
		returnX = myTransform.position.x < playerTransform.position.x ? myTransform.position.x - cameraTransform.position.x : annieTransform.position.x - myTransform.position.x;

		returnZ = myTransform.position.z;
		originalY = myTransform.position.y;
		currentTime = 0f;
		canStart = false;
		
		if (warning != null)
		{
			warningPool.Unspawn(warning);
			warning = null;
		}
		
		MakeWarning(new Vector3(myTransform.position.x, myTransform.position.y + 0.61f, -5), false);
		
		BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND, 0.25f);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (myTransform != null)
		{
			myTransform.position = new Vector3(myTransform.position.x, originalY, myTransform.position.z);
		}
		
		if (TibbersAnimationController.instance != null)
		{
			TibbersAnimationController.instance.ResetShadow();
		}
		
		if (warning != null && warningPool != null)
		{
			warningPool.Unspawn(warning);
			warning = null;
		}
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		if (!canStart)
		{
			currentTime += Time.deltaTime;
			
			if (currentTime >= timeToWaitBeforeCharging)
			{
				canStart = true;
				TibbersAnimationController.instance.PlayChargingPrepBigAnimation();
				
				if (warning != null)
				{
				    warningPool.Unspawn(warning);
				    warning = null;
					BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND, 0f);
				}
			}
		}
		else if (isReadyToCharge)
		{
			float destinationX,
				  returnDestinationX;
			destinationX = playerTransform.position.x + attackX;
			// Recomputed each tick from the current camera or Annie position.
			returnDestinationX = myTransform.position.x < playerTransform.position.x ? cameraTransform.position.x + returnX : annieTransform.position.x - returnX;
				  
			if (!hasAttacked)
			{
				// True while Tibbers has not yet reached destinationX on the side he approaches
				// from; the side is checked against the player's current x every tick.
				if ((myTransform.position.x < playerTransform.position.x && myTransform.position.x < destinationX) ||
					(myTransform.position.x > playerTransform.position.x && myTransform.position.x > destinationX))
				{
					// Done once per charge: the shadow stops following and keeps the ground height
					// it had, so it stays down while Tibbers rises.
					if (shadow.followParent)
					{
						shadow.followParent = false;
						shadow.baseY = myTransform.FindChildRecursive("shadow").position.y;
					}
					
					float distanceToAttackPosition,
						  percentTraveled,
						  absoluteY,
						  absoluteYModifier,
						  newY;
					// max distance tibbers will travel is the distance from him to his destination
					distanceToAttackPosition = Mathf.Abs((destinationX) - (returnDestinationX));
					// Fraction of the path from return point to destination. Return 2, destination
					// 6 and Tibbers at 3 give 0.25, which picks the height from
					// verticalMovementCurve.
					percentTraveled = Mathf.Abs(myTransform.position.x - (returnDestinationX)) / distanceToAttackPosition;
					absoluteY = originalY;
					absoluteYModifier = verticalMovementCurve.Evaluate(percentTraveled);
					newY = absoluteY + absoluteYModifier;
					
					// Min or Max clamps the step, so Tibbers stops exactly at destinationX.
					myTransform.position = new Vector3(myTransform.position.x < playerTransform.position.x ? Mathf.Min(destinationX, myTransform.position.x + chargeSpeed * Time.deltaTime) : Mathf.Max(destinationX, myTransform.position.x - chargeSpeed * Time.deltaTime),
													   newY, 
													   attackZ);
				}
				else
				{
					// Repeats every tick until hasAttacked is set, holding Tibbers at his original
					// height.
					myTransform.position = new Vector3(myTransform.position.x, originalY, myTransform.position.z);
					TibbersAnimationController.instance.ResetShadow();
					TibbersAnimationController.instance.PlayChargingSwipeBigAnimation();
				}
			}
			else
			{
				if ((myTransform.position.x < playerTransform.position.x && myTransform.position.x > returnDestinationX) ||
					(myTransform.position.x > playerTransform.position.x && myTransform.position.x < returnDestinationX))
				{
					// Height is already back at originalY here. Only x moves, clamped at
					// returnDestinationX, and z returns to its starting value.
					myTransform.position = new Vector3(myTransform.position.x < playerTransform.position.x ? Mathf.Max(returnDestinationX, myTransform.position.x - returnSpeed * Time.deltaTime) : Mathf.Min(returnDestinationX, myTransform.position.x + returnSpeed * Time.deltaTime),
													   myTransform.position.y,
													   returnZ);
				}
				else
				{
					tibbersBehavior.ableToPerformCharge = true;
					enabled = false;
				}
			}
		}
	}
	
	void MakeWarning(Vector3 position, bool alt = false)
	{
		warning = warningPool.Spawn(Vector3.zero);
		FollowTargetScript warningFollow = warning.GetComponent<FollowTargetScript>();
		warningFollow.enabled = false;
		warning.transform.position = position;
		warningFollow.target = myTransform;
		warningFollow.enabled = true;
		tk2dSpriteAnimator warningAnim = warning.GetComponent<tk2dSpriteAnimator>();
		warningAnim.PlayFrom(string.Format("warning{0}", alt ? "_alt" : string.Empty), 0f);
	}
}
