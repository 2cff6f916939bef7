/*
 * Spawns one powerup on the current lane after timeToDelay runs out and pins it in place as a
 * Static type that still reacts through RunAwayFromPlayerBehavior. SoftUpdate is registered while
 * the component is enabled. The component disables itself after spawning, so each enable gives a
 * single spawn.
 */
using UnityEngine;

public class PowerupSpawn : SpawnBehavior {
    private void OnEnable() {
        if(pool == null) {
            pool = PrefabManager.instance.ObjectPool("powerup");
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
                // The powerup is placed at the lane's x plus the aspect-ratio distanceToAdd, at y
                // 0 and z 3.
                GameObject powerup = pool.Spawn(new Vector3(lane.position.x + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 3), Quaternion.identity);
                powerup.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
                powerup.GetComponent<MoveToLaneBehavior>().enabled = false;
                // Toggling MoveToLaneBehavior off and on restarts it with the lane assigned just
                // above.
                powerup.GetComponent<MoveToLaneBehavior>().enabled = true;

                powerup.GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Static, false);
                powerup.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
                
                // The powerup is recorded in the lane's laneContents together with other spawned
                // objects.
                LaneManager.instance.spawns[currentLane].laneContents.Add(powerup);
            }

            isSpawning = false;
            this.enabled = false;
        }
    }
}
