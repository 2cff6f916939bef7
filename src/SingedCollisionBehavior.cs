/*
 * Controls how the Singed boss is grabbed and thrown. PrepSqueeze runs once per grab: it reports a
 * hit, stops lane and track movement, parents Singed to the grab transform and narrows the
 * collider to 0.4 wide. While Singed is grabbed, a poro hit box touch calls TossSelf and disables
 * the collider. TossSelf unparents Singed, restores its shadow, track running and collider width,
 * resets the speed, plays the toss and uppercut animations and clears every flag, so the next grab
 * starts fresh.
 */
using UnityEngine;

public class SingedCollisionBehavior : BossCollisionBehavior
{
	public bool hasStartedSqueeze;
	public bool hasBeenSqueezed;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	
	private Transform playerTransform;
	
	private BoxCollider box;
	/// <summary>
	/// Only the x size is saved, because PrepSqueeze and TossSelf change the width alone.
	/// </summary>
	private float originalBoxSize;
	
	private bool hasCollided;
	
	private RunAlongTrackBehavior run;
	private SingedMoveTowardsPlayerBehavior movement;
	
	private AdjustZPositionBasedOnYPosition zAdjustment;
	
	private ShadowBehavior shadow;
	
	void Awake()
	{
		myTransform = transform;
		
		GameObject player = ChampionManager.instance.player;
		playerTransform = player.transform;
		
		box = GetComponent<BoxCollider>();
		originalBoxSize = box.size.x;
		
		hasCollided = false;
		
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
		
		run = GetComponent<RunAlongTrackBehavior>();
		movement = GetComponent<SingedMoveTowardsPlayerBehavior>();
		
		zAdjustment = GetComponent<AdjustZPositionBasedOnYPosition>();
		
		shadow = GetComponent<ShadowBehavior>();
	}
	
	void OnTriggerStay(Collider trig)
	{
		if (trig.name.Contains("poro hit box"))
		{
			// A touch only counts after a grab has started, so touching a loose Singed does
			// nothing here.
			if (hasCollided == false && hasStartedSqueeze == true)
			{
				hasCollided = true;
				
				TossSelf();
				
				// Remove collider - do it on the lane side so the lateral movement doesn't happen
				box.enabled = false;
			}
		}
	}
	
	void OnTriggerExit(Collider trig)
	{
		if (trig.name.Contains("poro hit box"))
		{
			hasCollided = false;
		}
	}
	
	public override void PrepSqueeze(Transform grab)
	{
		if (hasStartedSqueeze == false)
		{
			hasStartedSqueeze = true;
			
			SingedBossManager.instance.TakeHit();
			
			GetComponent<MoveToLaneBehavior>().ClearEventListener();
			GetComponent<MoveToLaneBehavior>().enabled = false;
			
			SingedAnimationController.instance.PlayGrabbedAnimation();
			run.enabled = false;
			movement.enabled = false;
			
			shadow.followParent = false;
			shadow.followBlitz = true;
			
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0f, 0f, 0.01f);
			
			box.size = new Vector3(0.4f, box.size.y, box.size.z);
		}
	}
	
	public override void SqueezeSelf()
	{
		if (hasBeenSqueezed == false)
		{
			hasBeenSqueezed = true;
		}
	}
	
	public override void PullSelf(bool fromPowerup = false)
	{
		hasBeenPulled = true;
		SingedAnimationController.instance.PlayPulledAnimation();
	}
	
	protected override void TossSelf()
	{
		if (playerTransform.name.Contains("nautilus"))
		{
			// Assigning Transform.parent keeps the world position, so the local position is
			// reapplied under the player's grab child before unparenting. Singed is therefore
			// thrown from the same offset relative to that child.
			Vector3 pos = myTransform.localPosition;
			myTransform.parent = playerTransform.Find("grab");
			myTransform.localPosition = pos;
		}
		
		myTransform.parent = null;
		
		shadow.followParent = false;
		shadow.followBlitz = false;
		shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
		
		// Only track running is restored here; SingedMoveTowardsPlayerBehavior and
		// MoveToLaneBehavior stay as PrepSqueeze left them.
		run.enabled = true;
		
		box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
		
		SingedAnimationController.instance.PlayTossedAnimation();
		
		SpeedManager.instance.ResetSpeed();
		
		PlayerAnimationController.instance.ResumeAllAnimations();
		PlayerAnimationController.instance.PlayBossUppercutAnimation();
		
		hasCollided = false;
		
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}
	
	public void SetBoxEnabled(bool enabled)
	{
		box.enabled = enabled;
	}
	
	public override void ReenableBox()
	{
		// Each component is switched on only if it was found.
		if (box != null) box.enabled = true;
		if (zAdjustment != null) zAdjustment.enabled = true;
	}
}
