/*
 * Slides the boss in and hands off to the title card. OnEnable derives a constant speed and starts
 * the camera shake, statistic, encounter event and music; SoftUpdate waits out a delay, then moves
 * the boss left until it reaches a fixed offset from the camera and disables itself, and OnDisable
 * snaps it to that spot and enables the title card.
 */
using UnityEngine;

public class KatarinaEntranceBehavior : MonoBehaviour
{	
    private Transform cameraTransform;
    public float cameraShakeSpeed;
    public float destinationCameraOffset;
    private float currentTime;
    private float speed;
    public float timeToArriveAtDestination;
    public float timeToDelayEntrance;
    private Transform myTransform;
    public float timeToShakeCamera;
    private BossTitleCardBehavior titleCard;

    // Functions
    private void Awake()
    {
        this.myTransform = base.transform;
        this.cameraTransform = CameraManager.instance.main.transform;
        this.titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
    }

    private void OnEnable()
    {
        // Speed covers the gap to the target over timeToArriveAtDestination: boss at x 10, camera
        // at 2, offset 3 and arrival time 2.5 give (10 - 5) / 2.5 = 2 units per second.
        this.speed = (this.myTransform.position.x - (this.cameraTransform.position.x + this.destinationCameraOffset)) / this.timeToArriveAtDestination;
        this.currentTime = 0f;
        ControlsManager.forcedLane = 3;
        CameraManager.instance.ShakeCameras(0.02f, false, true, false, 0f, this.cameraShakeSpeed, 0f, this.timeToShakeCamera, this.cameraShakeSpeed, false, false, true);
        StatisticsManager.IncrementStatistic(StatisticsManager.numKatarinaEncountersKey, false);
        EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
        // The music delay adds the entrance delay, the slide time and the title card's own delay
        // and arrival time, so it lines up with the end of the title card's arrival.
        BossManager.instance.StartBossMusic(this.timeToDelayEntrance + this.timeToArriveAtDestination + this.titleCard.timeToDelayEntrance + this.titleCard.timeToArriveOnScreen);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));

        if (this.myTransform != null && this.cameraTransform != null)
        {
            // Snapping removes the last frame's step past the target x.
            this.myTransform.position = new Vector3(this.cameraTransform.position.x + this.destinationCameraOffset, this.myTransform.position.y, this.myTransform.position.z);
        }
        if (this.titleCard != null)
        {
            this.titleCard.enabled = true;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (this.currentTime < this.timeToDelayEntrance)
        {
            this.currentTime += Time.deltaTime;
        }
        if (this.currentTime >= this.timeToDelayEntrance)
        {
            this.myTransform.Translate((-this.speed * Time.deltaTime) * Vector3.right);
            Vector3 position = this.myTransform.position;
            if (position.x <= (this.cameraTransform.position.x + this.destinationCameraOffset))
            {
                base.enabled = false;
            }
        }
    }
}
