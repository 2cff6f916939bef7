/*
 * Holds Twitch at an x offset from the player that shrinks as poros are grabbed. With none
 * grabbed, it sits at initialPosition from the player; with numPorosToGrabbableRange grabbed, it
 * sits 1.2 units ahead of the player. GrabPoro and DecrementPoro change the count, and the count
 * can decay over time. SoftUpdate moves toward the target, snapping onto it on overshoot, and
 * reports isMoving.
 */
using UnityEngine;

public class TwitchMoveTowardsPlayerBehavior : MonoBehaviour {
    public int numPorosToGrabbableRange;

    public float towardsSpeed;
    public float awaySpeed;

    public bool shouldMoveBackOverTime;
    public float timeToDecrementPoro;

    public bool shouldMove, isMoving;

    private Transform myTransform;
    private Transform playerTransform;

    private int numPorosGrabbed;
    /// <summary>
    /// An x offset from the player, where 0 means unset; OnEnable then measures the current offset,
    /// so ResetPosition makes the next enable remeasure.
    /// </summary>
    private float initialPosition;

    private float currentTime;

    private bool movingBackDueToDecrement;

    void Awake() {
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        ResetNumPorosGrabbed();
    }

    public void ResetNumPorosGrabbed() {
        numPorosGrabbed = 0;
        movingBackDueToDecrement = false;
    }

    public void GrabPoro() {
        currentTime = 0;
        // The count is clamped to the range, and grabbing restarts the decay timer.
        numPorosGrabbed = Mathf.Min(numPorosGrabbed + 1, numPorosToGrabbableRange);
    }

    public void DecrementPoro() {
        currentTime = 0;
        movingBackDueToDecrement = true;
        // Never goes below zero, and it switches the retreat to the slower decrement speed.
        numPorosGrabbed = Mathf.Max(numPorosGrabbed - 1, 0);
    }

    public void ResetPosition() {
        SetPosition(0);
    }

    public void SetPosition(float position) {
        this.initialPosition = position;
    }

    void OnEnable() {
        if (initialPosition == 0) {
            initialPosition = (myTransform.position.x - playerTransform.position.x);
        }
        currentTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void SoftUpdate(GameObject dispatcher) {
        if (shouldMove) {
            int localNumPorosGrabbed = Mathf.Max(0, numPorosGrabbed);

            float distanceToPlayer = playerTransform.position.x + initialPosition;
            // Linear interpolation from initialPosition to 1.2 units ahead of the player, by the
            // grabbed fraction. For example, player x 0, initialPosition 10, range 4 and 2 grabbed
            // give 10 − (10 − 1.2) × 0.5 = 5.6.
            float distanceFactoringGrabbed = distanceToPlayer - ((distanceToPlayer - (playerTransform.position.x + 1.2f)) * ((float)localNumPorosGrabbed / (float)numPorosToGrabbableRange));

            if (myTransform.position.x > distanceFactoringGrabbed) {
                isMoving = true;
                myTransform.Translate(-towardsSpeed * Time.deltaTime, 0, 0);

                // A step that passes the target snaps onto it and ends the move.
                if (myTransform.position.x < distanceFactoringGrabbed) {
                    isMoving = false;
                    myTransform.position = new Vector3(distanceFactoringGrabbed, myTransform.position.y, myTransform.position.z);
                }
            } else if (myTransform.position.x < distanceFactoringGrabbed) {
                isMoving = true;
                // After a decrement, Twitch retreats at a quarter of the approach speed until it
                // reaches the target, which clears the flag.
                float localAwaySpeed = movingBackDueToDecrement ? towardsSpeed / 4f : awaySpeed;
                myTransform.Translate(localAwaySpeed * Time.deltaTime, 0, 0);

                if (myTransform.position.x > distanceFactoringGrabbed) {
                    isMoving = false;
                    myTransform.position = new Vector3(distanceFactoringGrabbed, myTransform.position.y, myTransform.position.z);
                    movingBackDueToDecrement = false;
                }
            }

            if (shouldMoveBackOverTime) {
                currentTime += Time.deltaTime;
                // DecrementPoro resets the timer, so without new grabs the count drops by one
                // every timeToDecrementPoro seconds. For example, 3 grabbed with 2 s decays to 0
                // after 6 s.
                if (currentTime >= timeToDecrementPoro) {
                    DecrementPoro();
                }
            }
        }
    }
}
