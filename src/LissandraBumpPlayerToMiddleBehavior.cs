/*
 * Repositions the boss and camera relative to the player: it pauses the poro movement, slides the
 * boss to 1.1 units behind the player and moves the camera onto the player over
 * timeToGetBehindPlayer, then asks the boss manager for the next action and disables itself.
 * OnDisable restores the poro movement with playerIsInMiddle set, re-enables the hitbox and
 * resumes the running animation.
 */
using UnityEngine;

public class LissandraBumpPlayerToMiddleBehavior : MonoBehaviour
{	
    private MoveToPositionRelativeToTargetBehavior cameraMovement;
    private float currentTime;
    private LissandraMoveTowardsPlayerBehavior poroMovement;
    public float cameraXOffset;
    private MoveToPositionRelativeToTargetBehavior movement;
    private Transform playerTransform;
    public float timeToDelayMovement;
    public float timeToGetBehindPlayer;

    // Functions
    private void Awake()
    {
        this.poroMovement = base.GetComponent<LissandraMoveTowardsPlayerBehavior>();
        this.movement = base.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        this.playerTransform = ChampionManager.instance.playerTransform;
        this.cameraMovement = CameraManager.instance.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
    }

    private void OnEnable()
    {
        this.poroMovement.enabled = false;

        this.movement.target = this.playerTransform;
        this.movement.timeToArriveAtDestination = this.timeToGetBehindPlayer;
        this.movement.moveY = false;
        // Only x is moved: moveY is off and moveZ is left as previously set.
        this.movement.relativeDestination = new Vector3(-1.1f, 0f);
        this.movement.enabled = true;

        this.cameraMovement.target = this.playerTransform;
        this.cameraMovement.timeToArriveAtDestination = this.timeToGetBehindPlayer;
        // The camera heads to a zero offset from the player, using the same arrival time as the
        // boss move so both finish together.
        this.cameraMovement.relativeDestination = new Vector3(0f, 0f);
        this.cameraMovement.enabled = true;

        this.currentTime = 0f;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
        if (this.poroMovement != null)
        {
            this.poroMovement.playerIsInMiddle = true;
            this.poroMovement.enabled = true;
        }
        if (base.GetComponent<LissandraCollisionBehavior>() != null)
        {
            base.GetComponent<LissandraCollisionBehavior>().ReenableBox();
        }
        if (LissandraAnimationController.instance != null)
        {
            LissandraAnimationController.instance.PlayRunningAnimation();
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;
        if (this.currentTime >= this.timeToGetBehindPlayer)
        {
            // SetNewAction runs before the disable, so the poro movement is re-enabled in
            // OnDisable only after the next action has been chosen.
            LissandraBossManager.instance.SetNewAction();
            this.enabled = false;
        }
    }
}
