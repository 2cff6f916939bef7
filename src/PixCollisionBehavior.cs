using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Boss pet that Lulu can grab; throwing it interrupts the boss and restores speed and animations.
/// </summary>
public class PixCollisionBehavior : BossCollisionBehavior {
	public bool hasStartedSqueeze, hasBeenSqueezed, hasBeenPulled;
	private Transform myTransform;
    private BoxCollider box;
    private float originalBoxSize;
	private bool hasCollided;
	
	void Awake() {
		myTransform = transform;
        box = GetComponent<BoxCollider>();
        // Saved so the box width can be restored after being shrunk to 0.75 while held.
        originalBoxSize = box.size.x;
		hasCollided = false;
		
		hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}
	
	void OnTriggerStay(Collider trig) {
		TriggerCollision(trig);
	}
	
	void OnTriggerEnter(Collider trig) {
		TriggerCollision(trig);
	}
	
	/// <summary>
	/// Tosses only after a squeeze, and only once until the collider leaves a minion hit box.
	/// </summary>
	private void TriggerCollision(Collider trig) {
		//if being thrown, crash into minions
		if(trig.name.Contains("poro hit box")) {
			if(hasBeenSqueezed) {
				if(!hasCollided) {
					hasCollided = true;
					
					TossSelf();
					box.enabled = false;
				}
			}
		}
	}
	
	void OnTriggerExit(Collider trig) {
		//reset ability to collide
		if(trig.name.Contains("poro hit box")) {
			hasCollided = false;
		}
	}
	
	//Prepare self to be thrown
	public override void PrepSqueeze(Transform grab) {
		if(!hasStartedSqueeze) {
			hasStartedSqueeze = true;

            PixAnimationController.instance.PlayGrabbedAnimation();
            // Marks the boss as being hit and stops its attacks, which also pauses minion
            // collisions elsewhere.
            LuluBossManager.instance.isBeingHit = true;
            LuluBossManager.instance.StopAttacks();
            
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0, 0, 0.01f);

            //reduce box size when being dragged by lulu so it's less likely to run into things while held
            box.size = new Vector3(0.75f, box.size.y, box.size.z);
		}
	}
	
	public override void SqueezeSelf() {
		// Squeeze counts only after PrepSqueeze has run.
		if(hasStartedSqueeze) {
			if(!hasBeenSqueezed) {
				hasBeenSqueezed = true;
			}
		}
	}
	
	//stuff minion into the mech
	public override void PullSelf(bool fromPowerup = false) {
		hasBeenPulled = true;
        PixAnimationController.instance.PlayPulledAnimation();
	}
	
	//throw minion into screen
	protected override void TossSelf() {
        myTransform.parent = null;
        
        GetComponent<RunAlongTrackBehavior>().enabled = true;

        //restore old box size (it was adjusted when it was being squeezed)
        box.size = new Vector3(originalBoxSize, box.size.y, box.size.z);
        box.enabled = false;
        hasCollided = false;

        PixAnimationController.instance.PlayTossedAnimation();

		//don't have to worry about other stuff because we will reset whenever we spawn
        SpeedManager.instance.ResetSpeed();
        PlayerAnimationController.instance.ResumeAllAnimations();


        //play uppercut animation
        List<GameObject> pixList = new List<GameObject>();
        pixList.Add(gameObject);
        PlayerAnimationController.instance.PlayBossUppercutAnimation(pixList);

        hasCollided = false;
        hasStartedSqueeze = false;
		hasBeenSqueezed = false;
		hasBeenPulled = false;
	}

    /// <summary>
    /// Null check lets this run even if Awake has not cached the box.
    /// </summary>
    public override void ReenableBox() {
        if(box != null) {
            box.enabled = true;
        }
    }
}
