/*
 * Spawns the Singed boss on the current lane after timeToDelay runs out, starts it running along
 * the track, and turns on its singleton animation controller and the boss title card. SoftUpdate
 * is registered while the component is enabled, and the component disables itself once the spawn
 * is done.
 */
using UnityEngine;

public class SingedSpawn : SpawnBehavior {
    private void OnEnable() {
        if(pool == null) {
            pool = PrefabManager.instance.ObjectPool("singed");
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        timeToDelay -= Time.deltaTime;
        if(timeToDelay <= 0 && !isSpawning) {
            isSpawning = true;

            Transform lane = LaneManager.instance.lanes[currentLane].transform;
            maxSpawns = 1;
            for(int i = 0; i < maxSpawns; ++i) {
                // Singed starts 0.25 to the right of the lane's x plus distanceToAdd, raised to y
                // 0.525, at z 3.
                GameObject singed = pool.Spawn(new Vector3(lane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0.525f, 3), Quaternion.identity);
                MoveToLaneBehavior moveToLane = singed.GetComponent<MoveToLaneBehavior>();
                
                moveToLane.currentLane = currentLane;
                moveToLane.enabled = false;
                // The off-then-on toggle restarts lane movement with the newly assigned lane.
                moveToLane.enabled = true;
                
                RunAlongTrackBehavior moveOnTrack = singed.GetComponent<RunAlongTrackBehavior>();
                moveOnTrack.enabled = true;
                
                SingedAnimationController.instance.enabled = true;
            }
            // The title card is looked up by its object name on each spawn. It is enabled once,
            // after the loop has finished.
            GameObject.Find("bossTitleCard").GetComponent<BossTitleCardBehavior>().enabled = true;

            isSpawning = false;
            this.enabled = false;
        }
    }
}
