/*
 * Spawns one minion-in-a-poro-suit at the current lane after timeToDelay runs out and resets every
 * component a pooled instance might carry over from earlier use. SoftUpdate is registered with
 * SoftPauseScript in OnEnable and removed in OnDisable. Because the spawn step disables the
 * component, each enable produces one spawn. When isIntro is set, the spawned poro is pushed left
 * by a lane-dependent amount and told to match the player. isIntro is not cleared here, so it
 * stays in effect for later enables until something else resets it.
 */
using UnityEngine;

public class MinionInPoroSuitSpawn : SpawnBehavior {
    public bool isIntro = false;

    private void OnEnable() {
        if(pool == null) {
            pool = PrefabManager.instance.ObjectPool("minionInPoroSuit");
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
            // maxSpawns is set to 1, so the loop body runs once per spawn.
            maxSpawns = 1;
            for(int i = 0; i < maxSpawns; ++i) {
                GameObject poro = pool.Spawn(new Vector3(lane.position.x + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 3), Quaternion.identity);
                poro.GetComponent<MoveToLaneBehavior>().currentLane = currentLane;
                poro.GetComponent<MoveToLaneBehavior>().enabled = false;
                // Disabling and then re-enabling MoveToLaneBehavior makes Unity run its OnDisable
                // and OnEnable again, which restarts it with the lane just assigned.
                poro.GetComponent<MoveToLaneBehavior>().enabled = true;

                poro.GetComponent<RunAwayFromPlayerBehavior>().SetType(Enums.SpecialPoroType.MinionInAPoroSuit, false);
                poro.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;

                if(isIntro) {
                    // Lanes outside 1 to 5 keep an offset of 0 and are shifted only by the base
                    // -1.15. For lane 2 the offset is 4, giving a shift of 4 × -0.1 - 1.15 = -1.55
                    // in x.
                    int offset = 0;
                    switch(currentLane) {
                        case 1:
                            offset = 1;
                            break;
                        case 2:
                            offset = 4;
                            break;
                        case 3:
                            offset = 3;
                            break;
                        case 4:
                            offset = 5;
                            break;
                        case 5:
                            offset = 2;
                            break;
                    }

                    poro.transform.Translate(offset * -.1f - 1.15f, 0, 0);
                    poro.GetComponent<RunAwayFromPlayerBehavior>().matchPlayer = true;
                }

                // These movement behaviors are switched off so that a recycled object cannot keep
                // following, tossing, punching or running along the track from its previous life.
                poro.GetComponent<FollowTargetScript>().enabled = false;

                RunAlongTrackBehavior moveOnTrack = poro.GetComponent<RunAlongTrackBehavior>();
                moveOnTrack.enabled = false;

                TossedMinionMovementBehavior tossMovement = poro.GetComponent<TossedMinionMovementBehavior>();
                tossMovement.enabled = false;

                PunchedMinionMovementBehavior punchMovement = poro.GetComponent<PunchedMinionMovementBehavior>();
                punchMovement.enabled = false;

                poro.GetComponent<BoxCollider>().enabled = true;

                // Both teleport pieces are hidden, and the beam is put back on its first sprite,
                // "poro-teleport-01".
                Transform teleportBase = poro.transform.Find("teleport base");
                teleportBase.GetComponent<MeshRenderer>().enabled = false;

                Transform teleportBeam = poro.transform.Find("teleport beam");
                teleportBeam.GetComponent<MeshRenderer>().enabled = false;
                teleportBeam.GetComponent<tk2dSprite>().SetSprite("poro-teleport-01");

                ShadowBehavior shadow = poro.GetComponent<ShadowBehavior>();
                shadow.followParent = true;
                shadow.followBlitz = false;
                // The shadow follows this object, and its base height is fixed at this value
                // instead of depending on the lane.
                shadow.baseY = -0.08695138f;
                shadow.enabled = true;
                
                // Registering the object in the lane's laneContents lets the lane's spawn data
                // know the object is present.
                LaneManager.instance.spawns[currentLane].laneContents.Add(poro);
                poro.GetComponent<tk2dSpriteAnimator>().PlayFrom("idle", 0);
            }

            isSpawning = false;
            this.enabled = false;
        }
    }
}
