/*
 * Keeps the boss at a distance from the player that shrinks as poros are grabbed. GrabPoro and
 * DecrementPoro move a count between 0 and numPorosToGrabbableRange, and SoftUpdate maps that
 * count to a target x between the boss's starting offset from the player and 1.25 units ahead of
 * the player, moving toward it at towardsSpeed or away at awaySpeed. With shouldMoveBackOverTime
 * the count drops by one every timeToDecrementPoro seconds without a grab.
 */
using UnityEngine;

public class KatarinaMoveTowardsPlayerBehavior : MonoBehaviour
{
    private float currentTime;
    /// <summary>
    /// Offset from the player that stands for zero poros; 0 means unset, and OnEnable then captures
    /// the current offset.
    /// </summary>
    private float initialPosition;

    public bool isMoving;
    private bool movingBackDueToDecrement;
    [HideInInspector]
    public int numPorosGrabbed;
    public int numPorosToGrabbableRange;
    private Transform myTransform;
    private Transform playerTransform;
    public bool shouldMove;
    public bool shouldMoveBackOverTime;
    public float timeToDecrementPoro;
    public float awaySpeed;
    public float towardsSpeed;

    // Functions
    private void Awake()
    {
        this.myTransform = base.transform;
        this.playerTransform = ChampionManager.instance.playerTransform;
        this.ResetNumPorosGrabbed();
    }

    public void ResetNumPorosGrabbed()
    {
        this.numPorosGrabbed = 0;
        this.movingBackDueToDecrement = false;
    }

    public void GrabPoro()
    {
        this.currentTime = 0f;
        // Restarting the timer means decay only begins timeToDecrementPoro seconds after the
        // latest grab.
        this.numPorosGrabbed = Mathf.Min(this.numPorosGrabbed + 1, this.numPorosToGrabbableRange);
    }

    public void DecrementPoro()
    {
        this.currentTime = 0f;
        this.movingBackDueToDecrement = true;
        this.numPorosGrabbed = Mathf.Max(this.numPorosGrabbed - 1, 0);
    }

    public void ResetPosition()
    {
        this.SetPosition(0f);
    }

    public void SetPosition(float position)
    {
        this.initialPosition = position;
    }

    private void OnEnable()
    {
        if (this.initialPosition == 0f)
        {
            this.initialPosition = this.myTransform.position.x - this.playerTransform.position.x;
        }
        this.currentTime = 0f;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (this.shouldMove == true)
        {
            int numPoros = this.numPorosGrabbed;
            float closeX = this.playerTransform.position.x + this.initialPosition;
            float farX = this.playerTransform.position.x + 1.25f;
            // Example: player at 0, initialPosition 4, range 4, two poros: closeX 4, farX 1.25,
            // target 4 - 2.75 * 0.5 = 2.625; at four poros the target is farX.
            float destinationX = closeX - ((closeX - farX) * (numPoros  / (float) this.numPorosToGrabbableRange));
            if (this.myTransform.position.x > destinationX)
            {
                this.isMoving = true;
                this.myTransform.Translate(new Vector3(-this.towardsSpeed * Time.deltaTime, 0f));
                if (this.myTransform.position.x < destinationX)
                {
                    this.isMoving = false;
                    // A step past the target is pinned to it and the move reported finished.
                    this.myTransform.position = new Vector3(destinationX, this.myTransform.position.y, this.myTransform.position.z);
                }
            }
            else if (this.myTransform.position.x < destinationX)
            {
                this.isMoving = true;
                // Backing off after a decrement uses a quarter of towardsSpeed instead of
                // awaySpeed; the flag clears once the target is reached from this side.
                float speed = this.movingBackDueToDecrement? this.towardsSpeed / 4f : this.awaySpeed;
                this.myTransform.Translate(new Vector3(speed * Time.deltaTime, 0f));
                if (this.myTransform.position.x > destinationX)
                {
                    this.isMoving = false;
                    this.myTransform.position = new Vector3(destinationX, this.myTransform.position.y, this.myTransform.position.z);
                    this.movingBackDueToDecrement = false;
                }
            }
            if (this.shouldMoveBackOverTime)
            {
                this.currentTime += Time.deltaTime;
                if (this.currentTime >= this.timeToDecrementPoro)
                {
                    this.DecrementPoro();
                }
            }
        }
    }
}
