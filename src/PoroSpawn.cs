/*
 * Spawns a group of poros on a lane according to the lane spawn's pattern and fully re-initializes
 * each pooled poro for its type. SoftUpdate is registered under EarlySoftUpdate while enabled and
 * fires once timeToDelay runs out and a lane has been set. For each true slot returned by
 * SpacesForPattern, it spawns a poro, calls ResetPoro, optionally applies intro placement, and
 * records the poro in the lane's contents. ResetPoro sets the type-specific behaviors, looks,
 * shadow, minion and trap flags. InitializePoro restarts lane movement and collision flags. Every
 * spawn queues a NewPoroSpawnedEvent, clears isIntro and disables the component.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PoroSpawn : SpawnBehavior {
    public Enums.SpecialPoroType poroType;
    /// <summary>
    /// Indexed by the order in which poros are spawned within one group. A true entry gives that
    /// poro a minion, unless the poro is a graffiti type.
    /// </summary>
    public List<bool> shouldHaveMinions = null;
    /// <summary>
    /// Indexed like shouldHaveMinions. A true entry arms the trap behavior, but only on Trap-type
    /// poros.
    /// </summary>
    public List<bool> shouldHaveTraps = null;
    public bool isIntro = false;
    
    private GameObjectPool minionPool;

    /// <summary>
    /// The pool's prefab is kept so that ResetPoro can copy its BoxCollider size back onto recycled
    /// poros. It must be set in OnEnable before ResetPoro runs.
    /// </summary>
    private GameObject poroPrefab;

    private void OnEnable() {
        if(pool == null) {
            pool = PrefabManager.instance.ObjectPool("poro");
        }

        if(poroPrefab == null) {
            poroPrefab = pool.GetPrefab();
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

        // Setting the lane to -1 blocks SoftUpdate from spawning until a lane is assigned again.
        // timeToDelay keeps counting down in the meantime, so a late lane assignment can spawn on
        // the very next update.
        currentLane = -1;
    }

    private void SoftUpdate(GameObject dispatcher) {
        timeToDelay -= Time.deltaTime;
        if(timeToDelay <= 0 && !isSpawning && currentLane != -1) {
            isSpawning = true;

            Transform lane = LaneManager.instance.lanes[currentLane].transform;
            if(speed == Enums.PoroSpeed.Static) {
                // Static poros are always spawned as a single poro, whatever pattern was set.
                pattern = Enums.PoroPattern.One;
            }
            // The returned array marks which slots in the group get a poro. Slot j is placed 0.3 ×
            // j to the right, so [true, false, true] puts poros at offsets 0 and 0.6.
            bool[] poroSpaces = LaneManager.instance.spawns[currentLane].SpacesForPattern(poroType, pattern);
            int poroCount = 0;
            for(int j = 0; j < poroSpaces.Length; ++j) {
                if(poroSpaces[j] == true) {
                    // Despite its name, xPosition holds the lane's z position, and it is used as
                    // the new poro's z coordinate.
                    float xPosition = LaneManager.instance.lanes[currentLane].transform.position.z;

                    GameObject newPoro = pool.Spawn(new Vector3(lane.position.x + 0.3f * j + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, xPosition), Quaternion.identity);

                    // Detaching from any parent makes the poro's position and movement purely
                    // world-space.
                    newPoro.transform.parent = null;

                    ResetPoro(newPoro, poroType, speed, currentLane, poroCount);
                    // poroCount counts only the slots actually filled. With slots [false, true,
                    // true], the two poros receive indices 0 and 1 into shouldHaveMinions and
                    // shouldHaveTraps.
                    ++poroCount;

                    if(isIntro) {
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

                        // Lanes 1 to 5 map to offsets 1, 4, 3, 5 and 2, and any other lane maps to
                        // 0. Lane 4, for example, is shifted by 5 × -0.1 - 1.15 = -1.65 in x.
                        newPoro.transform.Translate(offset * -.1f - 1.15f, 0, 0);
                        newPoro.GetComponent<RunAwayFromPlayerBehavior>().matchPlayer = true;
                    }

                    LaneManager.instance.spawns[currentLane].laneContents.Add(newPoro);
                }
            }
            // The event is queued once per spawn step, even when the pattern yields no poros.
            EventManager.instance.QueueEvent(new NewPoroSpawnedEvent(poroType));

            isSpawning = false;
            // Clearing isIntro limits intro placement to a single spawn step.
            isIntro = false;
            this.enabled = false;
        }
    }

    /// <summary>
    /// Returns a pooled poro to a clean state for l_poroType. Every optional behavior is first
    /// switched off and then re-enabled only for the matching type, so nothing carries over from
    /// the poro's earlier use. It reads this instance's poroPrefab, shouldHaveMinions and
    /// shouldHaveTraps, so those fields must be set on the spawner it is called on. l_numPoros
    /// selects the poro's entry in the minion and trap lists.
    /// </summary>
    public void ResetPoro(GameObject l_poro, Enums.SpecialPoroType l_poroType, Enums.PoroSpeed l_speed, int l_currentLane, int l_numPoros, bool shouldChangeRunning = true){
        l_poro.GetComponent<IAmPoroBehavior>().poroType = l_poroType;
    
        // Graffiti variants are detected by their enum name containing "Graffiti". Any type whose
        // name includes that word counts as graffiti.
        bool isGraffiti = l_poroType.ToString().Contains("Graffiti");

        Transform poroTransform = l_poro.transform;

        poroTransform.localScale = Vector3.one;
        l_poro.GetComponent<BoxCollider>().size = poroPrefab.GetComponent<BoxCollider>().size;

        l_poro.GetComponent<MoveToLaneBehavior>().currentLane = l_currentLane;
        l_poro.GetComponent<RunAwayFromPlayerBehavior>().matchPlayer = false;
        
        // Angel poros take their running behavior from the spawn speed instead of from their own
        // type. A speed not listed in the switch leaves the default, White.
        if (l_poroType != Enums.SpecialPoroType.Angel)
        {
            l_poro.GetComponent<RunAwayFromPlayerBehavior>().SetType(l_poroType, false);
        } else
        {
            var poroTypeBySpeed = Enums.SpecialPoroType.White;
            switch(l_speed) {
                case Enums.PoroSpeed.Fast:
                    poroTypeBySpeed = Enums.SpecialPoroType.White;
                    break;
                case Enums.PoroSpeed.Medium:
                    poroTypeBySpeed = Enums.SpecialPoroType.Tan;
                    break;
                case Enums.PoroSpeed.Slow:
                    poroTypeBySpeed = Enums.SpecialPoroType.Brown;
                    break;
                case Enums.PoroSpeed.Armor:
                    poroTypeBySpeed = Enums.SpecialPoroType.Armor;
                    break;
                case Enums.PoroSpeed.Mage:
                    poroTypeBySpeed = Enums.SpecialPoroType.Mage;
                    break;
                case Enums.PoroSpeed.Fire:
                    poroTypeBySpeed = Enums.SpecialPoroType.Fire;
                    break;
                case Enums.PoroSpeed.Ghost:
                    poroTypeBySpeed = Enums.SpecialPoroType.Ghost;
                    break;
                case Enums.PoroSpeed.Pirate:
                    poroTypeBySpeed = Enums.SpecialPoroType.Pirate;
                    break;
                case Enums.PoroSpeed.WarMage:
                    poroTypeBySpeed = Enums.SpecialPoroType.WarMage;
                    break;
                case Enums.PoroSpeed.Trap:
                    poroTypeBySpeed = Enums.SpecialPoroType.Trap;
                    break;
                case Enums.PoroSpeed.Fat:
                    poroTypeBySpeed = Enums.SpecialPoroType.Fat;
                    break;
                case Enums.PoroSpeed.Poison:
                    poroTypeBySpeed = Enums.SpecialPoroType.Poison;
                    break;
            }
            
            l_poro.GetComponent<RunAwayFromPlayerBehavior>().SetType(poroTypeBySpeed, false);
        }
        // InitializePoro runs after the type is set, so lane movement restarts with the new type
        // in place.
        InitializePoro(l_poro, shouldChangeRunning);
        
        tk2dSpriteAnimator poroAnimator = l_poro.GetComponent<tk2dSpriteAnimator>();
        poroAnimator.StopAndResetFrame();

        // Static keeps "white", as does any type not listed in the switch below. Trap poros share
        // the "brown" color.
        string color = "white";
        if(l_poroType != Enums.SpecialPoroType.Static) {
            switch(l_poroType) {
                case Enums.SpecialPoroType.Tan:
                case Enums.SpecialPoroType.TanGraffiti:
                case Enums.SpecialPoroType.TanMinion:
                    color = "tan";
                    break;
                case Enums.SpecialPoroType.Brown:
                case Enums.SpecialPoroType.BrownGraffiti:
                case Enums.SpecialPoroType.BrownMinion:
                    color = "brown";
                    break;
                case Enums.SpecialPoroType.Armor:
                    color = "armor";
                    break;
                case Enums.SpecialPoroType.Mage:
                    color = "mage";
                    break;
                case Enums.SpecialPoroType.Fire:
                    color = "fire";
                    break;
                case Enums.SpecialPoroType.Ghost:
                    color = "ghost";
                    break;
                case Enums.SpecialPoroType.Pirate:
                    color = "pirate";
                    break;
                case Enums.SpecialPoroType.WarMage:
                    color = "war_mage";
                    break;
                case Enums.SpecialPoroType.Trap:
                    color = "brown";
                    break;
                case Enums.SpecialPoroType.Fat:
                    color = "fat";
                    break;
                case Enums.SpecialPoroType.Poison:
                    color = "poison";
                    break;
                case Enums.SpecialPoroType.Angel:
                    color = "angel";
                    break;
            }
        }

        string tongueSize = "big";
        // With int arguments, Random.Range excludes its upper bound and returns 1, 2 or 3. That
        // gives "no", "small" and "big" tongues roughly one third of the time each.
        int tongueNumber = UnityEngine.Random.Range(1, 4);
        switch(tongueNumber) {
            case 1:
                tongueSize = "no";
                break;
            case 2:
                tongueSize = "small";
                break;
        }

        PoroRunFramerateBehavior poroAnimation = l_poro.GetComponent<PoroRunFramerateBehavior>();
        poroAnimation.color = color;
        poroAnimation.tongue = tongueSize;
        poroAnimation.isGraffiti = isGraffiti;
        poroAnimation.startSqueeze = false;
        poroAnimation.finishSqueeze = false;
        poroAnimation.startPull = false;
        poroAnimation.startStuff = false;
        poroAnimation.enabled = false;
        // The off-then-on toggle restarts the run animation behavior so it picks up the new color,
        // tongue and graffiti values, with all squeeze, pull and stuff flags cleared.
        poroAnimation.enabled = true;

        ShadowBehavior shadow = l_poro.GetComponent<ShadowBehavior>();
        shadow.followParent = (l_poroType != Enums.SpecialPoroType.Ghost);
        shadow.followBlitz = false;
        // Ghost shadows stay at a fixed height based on the lane instead of following the poro;
        // this reads l_currentLane, the lane the poro is given.
        shadow.baseY = (l_poroType == Enums.SpecialPoroType.Ghost ? LaneManager.instance.lanes[l_currentLane].transform.position.y : 0) - 0.08145881f;
        shadow.enabled = true;
        // The shadow sprite is widened to 1.3 in x for Fat poros and kept at 1 for every other
        // type.
        poroTransform.Find("shadow").GetComponent<tk2dSprite>().scale = new Vector3(l_poroType != Enums.SpecialPoroType.Fat ? 1 : 1.3f, 1, 1);

        OscillatingMovementBehavior oscillatingMovement = l_poro.GetComponent<OscillatingMovementBehavior>();
        // Graffiti poros bob by 0.05 using the global setting. Ghost poros bob by 0.015 with
        // useGlobal off. All other types do not oscillate.
        if(isGraffiti || l_poroType == Enums.SpecialPoroType.Ghost) {
            oscillatingMovement.useGlobal = isGraffiti;
            oscillatingMovement.yAmountToOscillate = (isGraffiti ? 0.05f : 0.015f);
            oscillatingMovement.enabled = true;
        } else {
            oscillatingMovement.enabled = false;
        }

        FirePoroOnOffBehavior fire = poroTransform.FindChild("flame").GetComponent<FirePoroOnOffBehavior>();
        fire.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.Fire) {
            fire.enabled = true;
        }

        IcePoroBehavior ice = l_poro.GetComponent<IcePoroBehavior>();
        ice.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.Armor) {
            ice.enabled = true;
        }

        ArmoredPoroBehavior armored = l_poro.GetComponent<ArmoredPoroBehavior>();
        // maxArmors is reset to 0 before the type check, so only WarMage poros end up with one
        // armor.
        armored.maxArmors = 0;
        armored.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.WarMage) {
            armored.maxArmors = 1;
            armored.enabled = true;
        }

        PiratePoroBehavior pirate = l_poro.GetComponent<PiratePoroBehavior>();
        pirate.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.Pirate) {
            pirate.enabled = true;
        }

        TrapPoroBehavior trap = l_poro.GetComponent<TrapPoroBehavior>();
        trap.enabled = false;
        // The list checks keep a missing or short shouldHaveTraps from throwing. If the list is
        // null or has no entry at l_numPoros, the trap stays off.
        if(l_poroType == Enums.SpecialPoroType.Trap && shouldHaveTraps != null && shouldHaveTraps.Count > l_numPoros && shouldHaveTraps[l_numPoros] == true) {
            trap.enabled = true;
        }

        FatPoroSpeedBehavior fat = l_poro.GetComponent<FatPoroSpeedBehavior>();
        fat.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.Fat) {
            fat.enabled = true;
        }

        PoisonPoroBehavior poison = l_poro.GetComponent<PoisonPoroBehavior>();
        poison.isOn = false;
        poison.enabled = false;
        // Besides clearing isOn, ImmediateOff is called so any poison effect left from the poro's
        // previous use is dropped at once. Poison poros then get the behavior re-enabled.
        poison.ImmediateOff();
        if(l_poroType == Enums.SpecialPoroType.Poison) {
            poison.enabled = true;
        }

        BarrieredPoroBehavior barrier = poroTransform.Find("barrier").GetComponent<BarrieredPoroBehavior>();
        barrier.ActivateSelf(false);

        PoroMustacheBehavior mustache = poroTransform.Find("mustache").GetComponent<PoroMustacheBehavior>();
        mustache.enabled = false;

        MagePoroBehavior staff = l_poro.GetComponent<MagePoroBehavior>();
        staff.enabled = false;
        // Both Mage and WarMage poros carry the staff. Only WarMage poros also get the cape, the
        // mage cap and one armor.
        if(l_poroType == Enums.SpecialPoroType.Mage || l_poroType == Enums.SpecialPoroType.WarMage) {
            staff.enabled = true;
        }

        PoroCapeBehavior cape = poroTransform.Find("cape").GetComponent<PoroCapeBehavior>();
        cape.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.WarMage) {
            cape.enabled = true;
        }

        PoroMageCapBehavior mageCap = poroTransform.Find("mage cap").GetComponent<PoroMageCapBehavior>();
        mageCap.enabled = false;
        if(l_poroType == Enums.SpecialPoroType.WarMage) {
            mageCap.enabled = true;
        }

        // Minions are attached only to non-graffiti poros whose index has a true entry in
        // shouldHaveMinions. A null or too-short list means no minion.
        if(!isGraffiti && shouldHaveMinions != null && shouldHaveMinions.Count > l_numPoros && shouldHaveMinions[l_numPoros] == true) {
            SpawnMinion(poroTransform);
        }

        ShieldedPoroBehavior magicBarrier = l_poro.GetComponent<ShieldedPoroBehavior>();
        magicBarrier.numShields = 0;
        magicBarrier.enabled = false;
        magicBarrier.canBeShielded = true;
        
        PoroFlungMovementBehavior poroFlungMovement = l_poro.GetComponent<PoroFlungMovementBehavior>();
        poroFlungMovement.enabled = false;

        PoroSnaxBehavior poroSnax = l_poro.GetComponent<PoroSnaxBehavior>();
        poroSnax.enabled = false;
        
        l_poro.GetComponent<BoxCollider>().enabled = true;
        
        l_poro.GetComponent<FollowTargetScript>().enabled = false;
        
        poroTransform.FindChild("mage bubble").GetComponent<MeshRenderer>().enabled = false;

        l_poro.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;

        Transform teleportBase = poroTransform.FindChild("teleport base");
        teleportBase.GetComponent<MeshRenderer>().enabled = false;

        Transform teleportBeam = poroTransform.FindChild("teleport beam");
        teleportBeam.GetComponent<MeshRenderer>().enabled = false;
        teleportBeam.GetComponent<tk2dSprite>().SetSprite("poro-teleport-01");
        
        // The scale is set back to one here again, after every component has been configured.
        poroTransform.localScale = Vector3.one;

        l_poro.GetComponent<MoveAlongCurveBehavior>().enabled = false;
    }

    /// <summary>
    /// Restarts MoveToLaneBehavior through an off-then-on toggle and clears the collision flags for
    /// squeeze and pull. When shouldChangeRunning is true, it also sets the poro to run-away mode,
    /// with the run-back and track behaviors off. Passing false keeps whichever running behavior is
    /// currently active.
    /// </summary>
    public static void InitializePoro(GameObject l_poro, bool shouldChangeRunning = true){
        MoveToLaneBehavior moveToLane = l_poro.GetComponent<MoveToLaneBehavior>();
        moveToLane.enabled = false;
        moveToLane.enabled = true;

        if(shouldChangeRunning) {
            l_poro.GetComponent<RunAwayFromPlayerBehavior>().enabled = true;
            l_poro.GetComponent<RunBackToRightSideBehavior>().enabled = false;
            l_poro.GetComponent<RunAlongTrackBehavior>().enabled = false;
        }

        PoroCollisionBehavior poroCollider = l_poro.GetComponent<PoroCollisionBehavior>();
        poroCollider.hasStartedSqueeze = false;
        poroCollider.hasBeenSqueezed = false;
        poroCollider.hasBeenPulled = false;
    }

    // Spawns a minion and initializes them
    private void SpawnMinion(Transform l_poro) {
        // The minion pool is fetched lazily on the first minion and reused by later spawns from
        // this instance.
        if(minionPool == null) {
            minionPool = PrefabManager.instance.ObjectPool("minion");
        }
        GameObject minion = minionPool.Spawn(Vector3.zero, Quaternion.identity);
        Transform minionTransform = minion.transform;
        // Parenting the minion to the poro makes it ride along. The local offset places it
        // slightly above the poro and a hair in front in z.
        minionTransform.parent = l_poro;
        minionTransform.localPosition = new Vector3(0, .1249318f, -1.0E-06f);
        RemovePastBoundaryBehavior removeFromLanes = minion.GetComponent<RemovePastBoundaryBehavior>();
        // Boundary removal, track running, toss and punch movement, and the hit box are all
        // switched off, so the riding minion does not act or collide on its own.
        removeFromLanes.enabled = false;
        RunAlongTrackBehavior moveOnTrack = minion.GetComponent<RunAlongTrackBehavior>();
        moveOnTrack.enabled = false;
        TossedMinionMovementBehavior tossMovement = minion.GetComponent<TossedMinionMovementBehavior>();
        tossMovement.enabled = false;
        PunchedMinionMovementBehavior punchMovement = minion.GetComponent<PunchedMinionMovementBehavior>();
        punchMovement.enabled = false;
        BoxCollider minionCollider = minionTransform.FindChild("minion hit box").GetComponent<BoxCollider>();
        minionCollider.enabled = false;
        MinionSpriteAnimationBehavior minionAnimations = minionTransform.FindChild("sprite").GetComponent<MinionSpriteAnimationBehavior>();
        minionAnimations.enabled = false;
        // The off-then-on toggle restarts the minion's sprite animation behavior.
        minionAnimations.enabled = true;
    }

}
