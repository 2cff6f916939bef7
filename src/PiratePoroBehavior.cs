/*
 * Keeps a pirate bag sprite lined up with the poro's current animation and scatters coins into
 * lanes each time the poro is hit. Awake caches the "pirate bag" child, the poro's sprite,
 * animator and lane mover, and the lane objects. OnEnable resets the hit and coin counters and the
 * stage, and registers SoftUpdate for FinalSoftUpdate; OnDisable removes it. Each SoftUpdate maps
 * the poro's clip and frame to a bag offset and a bag sprite name. HitPoro raises the hit count
 * and stage, which later SoftUpdates put into the bag sprite names, and calls SpawnCoins while
 * coins remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class PiratePoroBehavior : MonoBehaviour {
    public int numHits;
    public int numCoinsPerHit;
    [HideInInspector]
    public bool shouldSpawnCoins;

    private Transform myTransform;
    private Transform bagTransform;
    private MeshRenderer bagMesh;
    private tk2dSprite bagSprite;
    private GameObjectPool coinPool;

    /// <summary>
    /// Capped at numHits by HitPoro, so extra hits do not push the stage further.
    /// </summary>
    [HideInInspector]
    public int currentHits;

    private tk2dSprite poroSprite;
    private tk2dSpriteAnimator poroAnimator;
    private MoveToLaneBehavior moveToLane;

    /// <summary>
    /// Set in OnEnable as numHits × numCoinsPerHit. For example, 3 hits × 4 coins gives 12.
    /// </summary>
    public int totalCoins;
    public int totalCoinsSpawned;

    /// <summary>
    /// Starts at 1 and becomes currentHits + 2 after each hit, so the first hit jumps it to 3. It
    /// appears in the run, bump-run and bump-jump bag sprite names.
    /// </summary>
    private int stage;

    private GameObject[] laneObjects;

    /// <summary>
    /// Copied from IAmPoroBehavior on enable and stamped on every coin this poro spawns.
    /// </summary>
    private int myID;

    void Awake() {
        myTransform = transform;
        bagTransform = myTransform.Find("pirate bag");
        bagMesh = bagTransform.GetComponent<MeshRenderer>();
        bagSprite = bagTransform.GetComponent<tk2dSprite>();

        poroSprite = GetComponent<tk2dSprite>();
        poroAnimator = GetComponent<tk2dSpriteAnimator>();
        moveToLane = GetComponent<MoveToLaneBehavior>();

        laneObjects = LaneManager.instance.lanes;
    }

    void OnEnable() {
        // The pool is looked up only once and is kept across disable and enable cycles.
        if (coinPool == null) {
            coinPool = PrefabManager.instance.ObjectPool("pirateCoin");
        }
        // Shows the bag again, because OnDisable and the nautilus frame 4 hide it.
        bagMesh.enabled = true;
        currentHits = 0;
        totalCoins = numHits * numCoinsPerHit;
        totalCoinsSpawned = 0;
        stage = 1;
        shouldSpawnCoins = true;
        myID = GetComponent<IAmPoroBehavior>().myOwnSpecialID;

        // Paired with RemoveFromHandler in OnDisable, so each enable adds one subscription and
        // each disable removes it.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
        // A Unity renderer that has already been destroyed compares equal to null, so the check
        // skips it during teardown.
        if (bagMesh != null) {
            bagMesh.enabled = false;
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        // Offsets default to zero. With no clip, or with no matching branch or frame, the bag
        // snaps to the local origin.
        float x = 0;
        float y = 0;

        if (poroAnimator.CurrentClip != null) {
            string currentClip = poroAnimator.CurrentClip.name;

            // RUNS
            if (currentClip.Contains("run") && !currentClip.Contains("bump")) {
                switch (poroAnimator.CurrentFrame) {
                    case 0:
                        x = -0.050f;
                        y = 0.06875787f;
                        break;
                    case 1:
                        x = -0.05627251f;
                        y = 0.07498172f;
                        break;
                    case 2:
                        x = -0.05624962f;
                        y = 0.06249836f;
                        break;
                    case 3:
                        x = -0.05625153f;
                        y = 0.07500252f;
                        break;
                }
                // Frame 2 uses bag sprite 03 and the other frames use 01. For example, frame 0 at
                // stage 1 gives "poro-pirate-run-stage1-01".
                string frame = (poroAnimator.CurrentFrame != 2) ? "1" : "3";
                bagSprite.SetSprite(string.Format("poro-pirate-run-stage{0}-0{1}", stage.ToString(), frame));
            } else if (currentClip.Contains("bump_run")) {
                switch (poroAnimator.CurrentFrame) {
                    case 0:
                        x = -0.01874781f;
                        y = 0.03125811f;
                        break;
                    case 1:
                        x = -0.01874876f;
                        y = 0.03124884f;
                        break;
                    case 2:
                        x = -0.01874971f;
                        y = 0.03125241f;
                        break;
                    case 3:
                        x = -0.01874352f;
                        y = 0.03126365f;
                        break;
                }
                // The zero-based frame becomes a one-based suffix, so frame 0 gives "-01".
                string frame = (poroAnimator.CurrentFrame + 1).ToString();
                bagSprite.SetSprite(string.Format("poro-pirate-bump-run-stage{0}-0{1}", stage.ToString(), frame));
            } else if (currentClip.Contains("bump_jump")) {
                string spritename = poroSprite.CurrentSprite.name;
                // The frame number is the last two characters of the poro's sprite name. int.Parse
                // throws a FormatException if they are not a number.
                int theFrame = int.Parse(spritename.Substring(spritename.Length - 2));
                if (theFrame == 1 || theFrame == 11) {
                    x = -0.04375076f;
                    y = 0.0500105f;
                } else {
                    x = -0.06250286f;
                    y = 0.06874537f;
                }
                bagSprite.SetSprite(string.Format("poro-pirate-bump-jump-stage{0}", stage.ToString()));
            } else if (currentClip.Contains("nautilus")) {
                string spritename = poroSprite.CurrentSprite.name;
                // Mathf.Abs covers a two-character tail such as "-3", which parses to -3 and
                // becomes 3.
                int thisFrame = Mathf.Abs(int.Parse(spritename.Substring(spritename.Length - 2)));

                switch (thisFrame) {
                    case 1:
                        x = -0.07500648f;
                        y = 0.0125037f;
                        break;
                    case 2:
                    case 3:
                        x = -0.0749855f;
                        y = 0.006251365f;
                        break;
                    case 4:
                        // The bag stays hidden from frame 4 onward. Only OnEnable shows it again.
                        bagMesh.enabled = false;
                        break;
                }

                bagSprite.SetSprite("poro-grab-nautilus-pirate-bag");
            } else if (currentClip.Contains("thresh")) {
                string spritename = poroSprite.CurrentSprite.name;
                int thisFrame = Mathf.Abs(int.Parse(spritename.Substring(spritename.Length - 2)));

                x = 0.0f;
                y = 0.0f;

                // The offset stays zero. The frame is padded to two digits, so 7 gives
                // "poro-pirate-bag-07" with the thresh prefix.
                bagSprite.SetSprite(string.Format("poro-grab-thresh-pirate-bag-{0}", thisFrame.ToString("00")));
            } else if (currentClip.Contains("squeeze")) {
                switch (poroAnimator.CurrentFrame) {
                    case 0:
                        x = -0.07500648f;
                        y = 0.04375605f;
                        break;
                    case 1:
                        x = -0.07500648f;
                        y = 0.06877197f;
                        break;
                    case 2:
                        x = -0.08123016f;
                        y = 0.05625372f;
                        break;
                    case 3:
                    case 4:
                        x = -0.08750534f;
                        y = 0.03750478f;
                        break;
                }
                // Squeeze always uses the same stage 4 bag sprite, whatever the current stage.
                bagSprite.SetSprite("poro-pirate-squeeze-stage4-01");
            } else if (currentClip.Contains("pull")) {
                string frame = (poroAnimator.CurrentFrame + 1).ToString();
                switch (poroAnimator.CurrentFrame) {
                    case 0:
                        x = -0.05625343f;
                        y = 0.03750689f;
                        break;
                    case 1:
                        x = -0.05625916f;
                        y = 0.03126863f;
                        break;
                    case 2:
                        x = -0.07499886f;
                        y = 0.03749526f;
                        break;
                }
                bagSprite.SetSprite(string.Format("poro-pirate-squeeze-stage4-0{0}", frame));
            } else if (currentClip.Contains("stuff")) {
                string spritename = poroSprite.CurrentSprite.name;
                int thisFrame = Mathf.Abs(int.Parse(spritename.Substring(spritename.Length - 2)));
                // Integer division halves the sprite number, so "05" gives 2 and the sprite
                // "poro-pirate-squeeze-stage4-02". The offset is still chosen by the animator
                // frame.
                int rabbitholeFrame = thisFrame / 2;
                string frame = rabbitholeFrame.ToString();
                switch (poroAnimator.CurrentFrame) {
                    case 0:
                        x = -0.0375042f;
                        y = 0.07500741f;
                        break;
                    case 1:
                        x = -0.06876755f;
                        y = 0.04999286f;
                        break;
                    case 2:
                        x = -0.08750725f;
                        y = 0.03749871f;
                        break;
                }

                bagSprite.SetSprite(string.Format("poro-pirate-squeeze-stage4-0{0}", frame));
            }
        }

        // Only x and y change. The bag keeps its local z.
        bagTransform.localPosition = new Vector3(x, y, bagTransform.localPosition.z);
    }

    public void HitPoro() {
        currentHits = Mathf.Min(currentHits + 1, numHits);

        // Each call spawns numCoinsPerHit coins. With 3 hits × 4 coins, hits one to three spawn 12
        // in total and a fourth hit spawns none.
        if (totalCoinsSpawned < totalCoins) {
            SpawnCoins();
        }

        // This runs after spawning. It uses the capped hit count, so the stage peaks at numHits +
        // 2.
        stage = currentHits + 2;
    }

    private void SpawnCoins() {
        List<int> theLaneList = new List<int>();
        for (int e = 1; e <= 5; e++) {
            theLaneList.Add(e);
        }
        // Lanes 1 to 5 are shuffled. The poro's own lane is then moved to the front, so the first
        // coin lands in its lane and the others land in distinct random lanes.
        theLaneList.ShuffleIntList();

        theLaneList.Remove(moveToLane.currentLane);
        theLaneList.Insert(0, moveToLane.currentLane);

        // theLaneList[i] requires numCoinsPerHit to be no more than the list length (5 when the
        // current lane is 1–5). Otherwise it throws ArgumentOutOfRangeException.
        for (int i = 0; i < numCoinsPerHit; i++) {
            GameObject spawnedCoin = coinPool.Spawn(myTransform.position, Quaternion.identity);

            totalCoinsSpawned++;

            ShadowBehavior shadow = spawnedCoin.GetComponent<ShadowBehavior>();
            shadow.followBlitz = false;
            shadow.followParent = true;
            shadow.baseY = -0.08695138f;

            MoveToPositionRelativeToCameraBehavior moveToPosition = spawnedCoin.GetComponent<MoveToPositionRelativeToCameraBehavior>();
            // x uses the running spawn count, so coins line up 2 units apart across hits. For
            // example, the second hit with 4 per hit gives 10, 12, 14 and 16. y sits 0.1 above the
            // chosen lane.
            moveToPosition.relativeDestination = new Vector3(2.0f * totalCoinsSpawned, laneObjects[theLaneList[i]].transform.position.y + 0.1f, 0);
            moveToPosition.enabled = true;

            // Tags the coin with this poro's ID.
            spawnedCoin.GetComponent<PirateGoldIDBehavior>().pirateID = myID;
        }

        BPRSoundManager.instance.PlaySound(Constants.instance.PIRATE_GOLD_SCATTER_SOUND, 0.5f);
    }
}
