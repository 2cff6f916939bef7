/*
 * Spawns a single lulu from the "lulu" pool at the current lane once timeToDelay has counted down,
 * attaches a "pix" from a second pool to it, and switches on the singleton animation controllers
 * for both. OnEnable fetches the two pools and registers SoftUpdate with SoftPauseScript, and
 * OnDisable unregisters it. The spawn step ends by disabling this component, so each enable yields
 * one spawn.
 */
using UnityEngine;

public class LuluSpawn : SpawnBehavior {
    private GameObjectPool pixPool;

    private void OnEnable() {
        if(pool == null) {
            pool = PrefabManager.instance.ObjectPool("lulu");
        }

        if(pixPool == null) {
            pixPool = PrefabManager.instance.ObjectPool("pix");
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        // Counts down by the frame's deltaTime each time SoftUpdate runs. Once the value is at or
        // below zero, the spawn happens on that call.
        timeToDelay -= Time.deltaTime;
        if(timeToDelay <= 0 && !isSpawning) {
            isSpawning = true;

            Transform lane = LaneManager.instance.lanes[currentLane].transform;
            maxSpawns = 1;
            for(int i = 0; i < maxSpawns; ++i) {
                // The lulu appears 0.25 to the right of the lane's x plus the aspect-ratio
                // distanceToAdd, at y -0.075 and z 3.
                GameObject lulu = pool.Spawn(new Vector3(lane.position.x + 0.25f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, -0.075f, 3), Quaternion.identity);
                lulu.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
                // Lane movement stays off for the lulu. It travels with RunAlongTrackBehavior
                // instead.
                lulu.GetComponent<MoveToLaneBehavior>().enabled = false;

                lulu.GetComponent<RunAlongTrackBehavior>().enabled = true;

                GameObject pix = pixPool.Spawn(Vector3.zero, Quaternion.identity);
                pix.transform.parent = lulu.transform;
                // The pix becomes a child of the lulu, so this local offset keeps it riding at a
                // fixed spot on the lulu as it moves.
                pix.transform.localPosition = new Vector3(-0.15f, 0.275f, -0.25f);

                PixAnimationController.instance.enabled = true;

                LuluAnimationController.instance.SetPixInfo();
                LuluAnimationController.instance.enabled = true;
            }

            isSpawning = false;
            this.enabled = false;
        }
    }
}
