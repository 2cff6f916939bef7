/*
 * Starts the Twitch encounter: it counts the encounter statistic, queues an encounter event and
 * schedules the boss music. After timeToDelayEntrance, it disables itself, and the disable enables
 * the boss title card.
 */
using UnityEngine;

public class TwitchEntranceBehavior : MonoBehaviour {
    public float timeToDelayEntrance;
    private BossTitleCardBehavior titleCard;

    private float currentTime;

    void Awake() {
        titleCard = GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>();
    }

    void OnEnable() {
        StatisticsManager.IncrementStatistic(StatisticsManager.numTwitchEncountersKey);
        EventManager.instance.QueueEvent(new BossEncounteredEvent(BossManager.instance.currentBoss));
        // The music delay is this component's wait plus the title card's own entrance delay and
        // its time to arrive on screen.
        BossManager.instance.StartBossMusic(timeToDelayEntrance + titleCard.timeToDelayEntrance + titleCard.timeToArriveOnScreen);
        currentTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));

        if (titleCard != null) {
            // The title card is enabled from OnDisable, so any disable, not only the timed one,
            // brings it in.
            titleCard.enabled = true;
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        if (currentTime >= timeToDelayEntrance) {
            enabled = false;
        }
    }
}
