/*
 * Runs the shunpo attack as a timed sequence driven by flags. After a wait the boss runs to a
 * point set relative to the camera; on arrival it hides, loses its hitbox and the camera pans, and
 * after timeToReappear it is placed just behind the player and the leap component takes over. When
 * FinishAttack is called the camera pans back and the boss returns to the screen edge, and after
 * timeToWaitAfterAttack this component disables itself and asks the boss manager for the next
 * action.
 */
using System;
using UnityEngine;

public class KatarinaShunpoBehavior : MonoBehaviour
{	
    private Transform cameraTransform;
    private float currentTime;
    private bool hasAttacked;
    private bool hasDisappeared;
    private bool hasReappeared;
    public float moveToDisappearPointSpeed;
    private KatarinaCollisionBehavior collision;
    private MoveToPositionRelativeToTargetBehavior moveTo;
    private MoveToPositionRelativeToTargetBehavior cameraMovement;
    private KatarinaMoveTowardsPlayerBehavior poroMovement;
    public float relativeDissapearX;
    private Transform myTransform;
    private Transform playerTransform;
    private KatarinaShunpoMovementBehavior shunpoMovement;
    public float timeToReappear;
    public float timeToWaitAfterAttack;
    public float timeToWaitBeforeMoving;

    // Functions
    private void Awake()
    {
        this.myTransform = base.transform;
        this.playerTransform = ChampionManager.instance.playerTransform;
        this.cameraTransform = UnityEngine.Camera.main.transform;
        this.poroMovement = base.GetComponent<KatarinaMoveTowardsPlayerBehavior>();
        this.moveTo = base.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        this.cameraMovement = this.cameraTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        this.collision = base.GetComponent<KatarinaCollisionBehavior>();
        this.shunpoMovement = base.GetComponent<KatarinaShunpoMovementBehavior>();
    }

    private void OnEnable()
    {
        this.currentTime = 0f;
        this.hasDisappeared = false;
        this.hasReappeared = false;
        this.hasAttacked = false;
        // Player-tracking movement is turned off for the whole attack; this class never turns it
        // back on.
        this.poroMovement.enabled = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        if (this.moveTo != null)
        {
            this.moveTo.enabled = false;
            this.moveTo.ClearEvents();
        }
        if (this.shunpoMovement != null)
        {
            this.shunpoMovement.enabled = false;
        }
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;
        if (this.hasDisappeared == false)
        {
            // The moveTo.enabled check keeps this setup, and its OnArrival subscription, from
            // repeating each frame while the run is under way.
            if (this.moveTo.enabled == false && this.currentTime >= this.timeToWaitBeforeMoving)
            {
                float distance = Vector3.Distance(new Vector3(this.myTransform.position.x - this.cameraTransform.position.x, this.myTransform.position.y), new Vector3(this.relativeDissapearX, this.playerTransform.position.y));
                // Travel time is distance over speed, so the run keeps a steady pace: 3 units at
                // moveToDisappearPointSpeed 6 take 0.5 s.
                float timeToArriveAtDestination = distance / this.moveToDisappearPointSpeed;
                this.moveTo.timeToArriveAtDestination = timeToArriveAtDestination;
                this.moveTo.target = this.cameraTransform;
                this.moveTo.relativeDestination = new Vector3(this.relativeDissapearX, this.playerTransform.position.y);
                this.moveTo.moveX = this.moveTo.moveY = true;
                this.moveTo.moveZ = false;
                this.moveTo.OnArrival += new MoveToPositionRelativeToTargetBehavior.EventHandler(this.OnArrivalAtDisappearPoint);
                this.moveTo.enabled = true;
                KatarinaAnimationController.instance.PlayShunpoRunAnimation();
            }
        }
        else if (this.hasReappeared == false)
        {
            if (this.currentTime >= this.timeToReappear)
            {
                // Reappears 0.35 units behind the player; the leap component records this offset
                // as the x it returns to.
                this.myTransform.position = new Vector3(this.playerTransform.position.x - .35f, this.myTransform.position.y, this.myTransform.position.z);
                this.shunpoMovement.enabled = true;
                this.hasReappeared = true;
            }
        }
        else if (this.hasAttacked == true)
        {
            // Until OnArrivalBackAtEdge sets hasAttacked, the update only advances the timer; the
            // wait is measured from that arrival, since the handler resets currentTime.
            if (this.currentTime >= this.timeToWaitAfterAttack)
            {
                this.enabled = false;
                // Hands control back to the boss manager, whose countdown is stopped while the
                // attack runs.
                KatarinaBossManager.instance.SetNewAction();
            }
        }
    }

    private void OnArrivalAtDisappearPoint(GameObject e)
    {
        // Each handler detaches itself on arrival, so a later use of the shared moveTo does not
        // call it again.
        this.moveTo.OnArrival -= new MoveToPositionRelativeToTargetBehavior.EventHandler(this.OnArrivalAtDisappearPoint);
        this.collision.SetBoxEnabled(false);
        this.hasDisappeared = true;
        this.currentTime = 0f;
        KatarinaAnimationController.instance.SetVisible(false);
        this.PanCamera(true);
        KatarinaAnimationController.instance.CreateShunpoSmoke();
        BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_SHUNPO_SOUND);
    }

    /// <summary>
    /// Ends the leap: hitbox back on, camera panned back, and a 0.5 s x-only move to 0.9 units
    /// right of the camera.
    /// </summary>
    public void FinishAttack()
    {
        this.PanCamera(false);
        this.collision.SetBoxEnabled(true);
        this.moveTo.timeToArriveAtDestination = 0.5f;
        this.moveTo.target = this.cameraTransform;
        this.moveTo.relativeDestination = new Vector3(0.9f, 0f);
        this.moveTo.moveX = true;
        this.moveTo.moveY = this.moveTo.moveZ = false;
        this.moveTo.OnArrival += new MoveToPositionRelativeToTargetBehavior.EventHandler(this.OnArrivalBackAtEdge);
        this.moveTo.enabled = true;
    }

    private void OnArrivalBackAtEdge(GameObject e)
    {
        this.moveTo.OnArrival -= new MoveToPositionRelativeToTargetBehavior.EventHandler(this.OnArrivalBackAtEdge);
        this.currentTime = 0f;
        this.hasAttacked = true;
    }

    private void PanCamera(bool right)
    {
        this.cameraMovement.target = this.playerTransform;
        this.cameraMovement.timeToArriveAtDestination = 0.5f;
        // true pans to 0.6 units from the player, false back to 0.9, each over 0.5 s.
        this.cameraMovement.relativeDestination = new Vector3(!right ? 0.9f : 0.6f, 0f);
        this.cameraMovement.enabled = true;
    }
}
