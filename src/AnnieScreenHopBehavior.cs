/*
 * Makes a one-shot hop to the other side of the player. OnEnable disables the collider and points
 * Annie's mover at one unit past the player on x only. It sends the camera's mover to the player
 * plus cameraXOffset over the same time, subscribes to the camera's arrival, and disables itself
 * at once. On arrival, it unsubscribes, re-enables the collision box, starts running and asks for
 * the next action.
 */
using UnityEngine;

public class AnnieScreenHopBehavior : MonoBehaviour
{
    public float timeToGetBehindPlayer;
    public float cameraXOffset;

    private MoveToPositionRelativeToTargetBehavior movement;
    private Transform myTransform;
    private Transform playerTransform;

    private MoveToPositionRelativeToTargetBehavior cameraMovement;

    void Awake()
    {
        movement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        cameraMovement = CameraManager.instance.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
    }

    void OnEnable()
    {
        GetComponent<BoxCollider>().enabled = false;
        movement.target = playerTransform;
        movement.timeToArriveAtDestination = timeToGetBehindPlayer;
        movement.moveX = true;
        movement.moveY = false;
        // Annie ends up on the opposite side: if she is right of the player the offset is -1,
        // otherwise +1.
        movement.relativeDestination = new Vector3((myTransform.position.x > playerTransform.position.x) ? -1 : 1, 0, 0);
        movement.enabled = true;

        cameraMovement.target = playerTransform;
        cameraMovement.timeToArriveAtDestination = timeToGetBehindPlayer;
        cameraMovement.relativeDestination = new Vector3(cameraXOffset, 0, 0);
        // Completion is tied to the camera mover's arrival, not Annie's; both share
        // timeToGetBehindPlayer.
        cameraMovement.OnArrival += OnAnnieArrival;
        cameraMovement.enabled = true;

        // Disabling here does not undo the subscription, so OnAnnieArrival still runs later and
        // removes itself.
        this.enabled = false;
    }

    void OnAnnieArrival(GameObject e)
    {
        cameraMovement.OnArrival -= OnAnnieArrival;
        GetComponent<AnnieCollisionBehavior>().ReenableBox();
        AnnieAnimationController.instance.PlayRunningAnimation(true, false);
        AnnieBossManager.instance.SetNewAction();
    }
}
