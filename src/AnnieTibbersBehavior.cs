/*
 * Handles the Tibbers action. On enable, Annie's move-towards-player behavior is stopped and
 * reset. Each tick then checks whether Tibbers is grown: if not, it plays the summoning animation
 * on the phase's first cycle or moves straight to the next action otherwise. If grown, it enables
 * TibbersBehavior on the object named "tibbers(Clone)". Once readyToMoveCamera is true, it moves
 * Annie and the camera to the player or finishes at once, and OnArrival resumes Annie's movement.
 */
using UnityEngine;

public class AnnieTibbersBehavior : MonoBehaviour
{
    public float tibbersRelativeX;
    public bool readyToMoveCamera;

    private MoveToPositionRelativeToTargetBehavior annieMovement;
    private MoveToPositionRelativeToTargetBehavior cameraMovement;
    private AnnieMoveTowardsPlayerBehavior poroMovement;
    private bool tibbersWasGrown;

    void Awake()
    {
        annieMovement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        poroMovement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
    }

    void OnEnable()
    {
        poroMovement.enabled = false;
        poroMovement.ResetPosition();
        // Starts true and is cleared on any tick where Tibbers is not grown; OnArrival uses it to
        // decide whether to request the next action itself.
        tibbersWasGrown = true;
        readyToMoveCamera = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (!TibbersAnimationController.instance.isGrown)
        {
            // The summoning call repeats on every tick until Tibbers reports grown.
            if (AnnieBossManager.instance.numCyclesInPhase <= 0)
                AnnieAnimationController.instance.PlaySummoningTibbersAnimation(tibbersRelativeX);
            else
            {
                AnnieBossManager.instance.SetNewAction();
                this.enabled = false;
            }
            tibbersWasGrown = false;
        }
        else
        {
            // Looked up by name on every grown tick, so TibbersBehavior is re-enabled each frame
            // while this component runs.
            GameObject g = GameObject.Find("tibbers(Clone)");
            if (g != null)
                g.GetComponent<TibbersBehavior>().enabled = true;
        }

        if (readyToMoveCamera)
        {
            // With Tibbers on the left, Annie slides to 1.35 units right of the player while the
            // camera centres on the player, both over 0.5 s; Annie's mover raises OnArrival.
            if (tibbersRelativeX < 0)
            {
                annieMovement.relativeDestination = new Vector3(1.35f, 0, 0);
                annieMovement.OnArrival += OnArrival;
                cameraMovement.relativeDestination = Vector3.zero;

                annieMovement.timeToArriveAtDestination = cameraMovement.timeToArriveAtDestination = 0.5f;
                annieMovement.target = cameraMovement.target = ChampionManager.instance.playerTransform;
                cameraMovement.enabled = annieMovement.enabled = true;
                this.enabled = false;
            }
            else
            {
                OnArrival(null);
                this.enabled = false;
            }
        }
    }

    void OnArrival(GameObject e)
    {
        // e is null when OnArrival is called directly; otherwise the handler is removed from the
        // mover on the sending object.
        if (e != null)
            e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnArrival;

        if (tibbersWasGrown)
            AnnieBossManager.instance.SetNewAction();
        poroMovement.enabled = true;
    }
}
