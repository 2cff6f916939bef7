/*
 * Works as a one-shot trigger: enabling the component places the boss behind the player at the
 * player's height, makes it follow the player, and starts a camera move. It then disables itself
 * at once. The movingOut flag picks the direction: 0.7 ahead of the player when showing the boss,
 * where the Braum object stops holding its position, and 0.9 when moving out. Only the moving-out
 * arrival, with lives left, parks the boss 4 units behind, stops following and restores the Braum
 * object.
 */
using UnityEngine;

public class BaronNashorStunnedBehavior : MonoBehaviour 
{
    public float timeToShowNashor;
    public bool movingOut;

    Transform myTransform;
    Transform playerTransform;
    MoveToPositionRelativeToTargetBehavior cameraMovement;
    FollowTargetScript follow;

    void Awake()
    {
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        follow = GetComponent<FollowTargetScript>();
    }

    void OnEnable()
    {
        myTransform.position = new Vector3(playerTransform.position.x - 1.2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, playerTransform.position.y, myTransform.position.z);
        cameraMovement.timeToArriveAtDestination = timeToShowNashor;
        cameraMovement.target = playerTransform;
        cameraMovement.relativeDestination = new Vector3(movingOut == false ? 0.7f : 0.9f, 0, 0);
        // Clearing earlier arrival handlers on the shared camera movement stops callbacks left
        // over from other sequences from firing alongside this one.
        cameraMovement.ClearEvents();
        cameraMovement.OnArrival += OnCameraMovementDone;
        // Toggling off then on makes the camera component go through its disable and enable
        // callbacks, even when it was already enabled.
        cameraMovement.enabled = false;
        cameraMovement.enabled = true;

        follow.target = playerTransform;
        follow.enabled = true;

        if (movingOut == false)
        {
            GameObject braum = GameObject.FindGameObjectWithTag("standBehindBraum");

            if (braum != null)
            {
                braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
            }
        }

        // Disabling does not remove the OnArrival subscription, so OnCameraMovementDone still runs
        // when the camera arrives.
        this.enabled = false;
    }

    void OnCameraMovementDone(GameObject e)
    {
        cameraMovement.OnArrival -= OnCameraMovementDone;

        if (movingOut)
        {
            // With no lives left, the boss is left in place and keeps following the player.
            if (HealthManager.instance.lives > 0)
            {
                myTransform.position = new Vector3(playerTransform.position.x - 4, 0, 0);
                follow.enabled = false;

                GameObject braum = GameObject.FindGameObjectWithTag("standBehindBraum");

                if (braum != null)
                {
                    braum.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = true;
                }
            }
        }
    }
}
