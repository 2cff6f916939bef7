/*
 * Places a snap trap obstacle on the current lane once timeToDelay has elapsed. The pool is looked
 * up by key on every spawn, and the obstacle is pinned in place as a Static type with its opening
 * animation playing. Like the other spawners, it registers SoftUpdate while enabled and disables
 * itself after spawning.
 */
using UnityEngine;

public class ObstacleSpawn : SpawnBehavior {
    public Enums.ObstacleType obstacleType;

    private void OnEnable() {
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        timeToDelay -= Time.deltaTime;
        if(timeToDelay <= 0 && !isSpawning) {
            isSpawning = true;

            string key = "yordleSnapTrap";
            string animationName = "snap_trap_open";

            // The pool is fetched on each spawn instead of being cached. If it comes back null,
            // nothing is spawned, but the component still disables itself below.
            pool = PrefabManager.instance.ObjectPool(key);
            if(pool != null) {
                Transform lane = LaneManager.instance.lanes[currentLane].transform;
                maxSpawns = 1;
                for(int i = 0; i < maxSpawns; ++i) {
                    // A z of -0.0001 puts the obstacle just in front of z 0, unlike the other
                    // spawners, which use z 3.
                    GameObject obs = pool.Spawn(new Vector3(lane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, -.0001f), Quaternion.identity);
                    obs.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
                    obs.GetComponent<MoveToLaneBehavior>().enabled = false;
                    // The off-then-on toggle makes MoveToLaneBehavior re-run its OnEnable with the
                    // lane just set.
                    obs.GetComponent<MoveToLaneBehavior>().enabled = true;

                    if(key != "boulder") {
                        obs.GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.Static, false);
                        obs.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
                    } else {
                        obs.GetComponent<MissileMovementBehavior>().enabled = true;
                    }

                    // The animation is played only when a name is given. An empty animationName
                    // leaves the animator untouched.
                    if(animationName != string.Empty) {
                        obs.GetComponent<tk2dSpriteAnimator>().Play(animationName);
                    }

                    // The obstacle is added to the lane's laneContents after setup, in the same
                    // way as the other spawned objects.
                    LaneManager.instance.spawns[currentLane].laneContents.Add(obs);
                }
            }
            isSpawning = false;
            this.enabled = false;
        }
    }
}
