/*
 * Builds the game screen of a story or endless run for tests. GameScreen sets the shared
 * Constants, then registers the prefabs that Blitzcrank, Poro, Pickup, LevelTitleCard,
 * UnderConstructionSign and Effects build. It then adds parts to several of those effect prefabs
 * through Resources.Load. Last, it lays out the camera target with its lanes, the managers and the
 * HUD, and stores the two press areas in the static upper and lower. Tests then drive those areas
 * through Press. Clips and Part are shared by every prefab builder, so each sprite part gets an
 * animator on a library of placeholder clips.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The game screen of a story or endless run, entered directly (SetupHost.Start(4, StoryHost.GameScreen)):
    /// the real "blitzcrank" and "poro" prefabs (placeholder clips), lanes with their spawners, the
    /// run's managers, the press areas, and placeholder prefabs for the effects the run spawns.
    /// The background art is left out: BackgroundManager wakes (area Summoner's Rift) without its chunk prefab.
    /// </summary>
    public static class StoryHost
    {
        /// <summary>
        /// The poros and the pickups go on this layer. GameScreen turns it into the grab mask 1
        /// &lt;&lt; 8 = 256, so the grab's layer test matches exactly these objects.
        /// </summary>
        public const int PoroLayer = 8;

        /// <summary>A library of placeholder clips: loops unless the name says the clip ends.</summary>
        public static tk2dSpriteAnimation Clips(GameObject owner, IEnumerable<string> names)
        {
            // The library lives on the owner itself, and every Part built from it shares the same
            // clips array.
            tk2dSpriteAnimation library = owner.AddComponent<tk2dSpriteAnimation>();
            var clips = new List<tk2dSpriteAnimationClip>();
            foreach (string name in names)
            {
                // The choice goes by substring, so "white_bump_run" ends because it holds "bump",
                // and "grab_right_arm" ends too. "run_head" and "eat_body" match none of the
                // substrings, so they loop.
                bool once = name.Contains("grab") || name.Contains("squeeze") || name.Contains("stuff") || name.Contains("bump") || name.Contains("pull");
                // Each clip has four empty frame slots at 20 fps, so a clip that ends lasts 4 / 20
                // = 0.2 s of animator time if the animator plays every slot.
                clips.Add(new tk2dSpriteAnimationClip { name = name, fps = 20f, frames = new tk2dSpriteAnimationFrame[4],
                    wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop });
            }
            // With an empty names list, the library still gets assigned, with zero clips.
            library.clips = clips.ToArray();
            return library;
        }

        /// <summary>A sprite part: mesh, sprite and an animator on the given clips.</summary>
        public static GameObject Part(Transform parent, string name, tk2dSpriteAnimation clips)
        {
            // A null parent leaves the part at the scene root; LevelTitleCard, Effects and
            // tinyPoroSnax use this. A null clips leaves the animator without a library; the
            // shadows and "tap to escape" use this.
            GameObject part = SetupHost.Child(parent, name);
            part.AddComponent<MeshRenderer>();
            part.AddComponent<tk2dSprite>();
            part.AddComponent<tk2dSpriteAnimator>().Library = clips;
            return part;
        }

        /// <summary>
        /// A trigger box on its own child. The center is local to that child, which sits at the
        /// parent's origin because SetupHost.Child only sets the parent.
        /// </summary>
        private static BoxCollider Box(Transform parent, string name, Vector3 center, Vector3 size)
        {
            BoxCollider box = SetupHost.Child<BoxCollider>(parent, name);
            box.isTrigger = true;
            box.center = center;
            box.size = size;
            return box;
        }

        /// <summary>
        /// The "blitzcrank" player prefab: its behaviours, the sprite parts with placeholder clips, the
        /// hand on its chain, the hit boxes and effects.
        /// </summary>
        public static GameObject Blitzcrank()
        {
            GameObject player = new GameObject("blitzcrank");
            // One library serves every sprite part on the player, the slowed effect included.
            tk2dSpriteAnimation clips = Clips(player, new[] { "run_head", "run_body", "run_left_arm", "run_right_arm", "run_legs",
                "head_expression_miss", "head_expression_sad", "slowed_effect", "grab_right_arm" });
            player.AddComponent<LocalTimeScale>();
            BoundedMovement bounds = player.AddComponent<BoundedMovement>();
            // These bounds match the y of lanes 1 and 5, which GameScreen places at 0.6 − 0.2 × i:
            // 0.4 and −0.4.
            bounds.DEFAULT_TOP_BOUND = 0.4f;
            bounds.DEFAULT_BOTTOM_BOUND = -0.4f;
            bounds.enabled = false;
            player.AddComponent<PlayerMovementBehavior>().enabled = false;
            // The player starts in lane 3, which GameScreen places at y = 0.6 − 0.2 × 3 = 0.
            player.AddComponent<MoveToLaneBehavior>().currentLane = 3;
            player.AddComponent<FollowTargetScript>();
            player.AddComponent<StunnedBehavior>().enabled = false;
            player.AddComponent<FrozenBehavior>().enabled = false;
            player.AddComponent<WhimsyTransformBehavior>().enabled = false;
            player.AddComponent<FireBehavior>().enabled = false;
            player.AddComponent<SlowPlayerBehavior>().enabled = false;
            player.AddComponent<FullSlowPlayerBehavior>().enabled = false;
            player.AddComponent<MoveToPositionRelativeToTargetBehavior>().enabled = false;
            player.AddComponent<GuardianAngelBehavior>().enabled = false;
            player.AddComponent<DeadlyVenomBehavior>().enabled = false;
            // The hit blink alternates every 0.1 s for 1 s, which is ten states.
            BlitzcrankAnimationController champion = player.AddComponent<BlitzcrankAnimationController>();
            champion.timeToCloseDoor = 0.5f;
            champion.timeToBlinkWhenHit = 1f;
            champion.timeBetweenBlinkStates = 0.1f;

            // The player's sprite parts all hang under one "sprites" child, so any lookup by path
            // goes through it.
            Transform sprites = SetupHost.Child(player.transform, "sprites").transform;
            foreach (string part in new[] { "head", "body", "left arm", "right arm", "legs" })
            {
                Part(sprites, part, clips);
            }
            // The grab position sits 0.1 ahead of the right arm, the same offset as the "grab"
            // child below.
            SetupHost.Child(sprites.Find("right arm"), "grab position").transform.localPosition = new Vector3(0.1f, 0f, 0f);
            // The door carries two smoke systems as children, found under it by name.
            Transform door = Part(sprites, "door", clips).transform;
            SetupHost.Child<ParticleSystem>(door, "smoke 1");
            SetupHost.Child<ParticleSystem>(door, "smoke 2");
            Part(sprites, "flash", clips).AddComponent<SetInvisibleAfterAnimationCompleteBehavior>().enabled = false;
            // The chain is a tiled sprite without an animator, so Part is not used here.
            GameObject chain = SetupHost.Child(sprites, "chain");
            chain.AddComponent<MeshRenderer>();
            chain.AddComponent<tk2dTiledSprite>();
            chain.AddComponent<GrabChainScaleBehavior>().enabled = false;

            GameObject grab = SetupHost.Child(player.transform, "grab");
            grab.transform.localPosition = new Vector3(0.1f, 0f, 0f);
            // The hand is a 0.1 trigger cube on the grab child. That child also holds the expand,
            // retract and collision behaviours, and of these only the collision behaviour starts
            // enabled.
            BoxCollider hand = grab.AddComponent<BoxCollider>();
            hand.isTrigger = true;
            hand.size = new Vector3(0.1f, 0.1f, 1f);
            grab.AddComponent<GrabExpandBehavior>().enabled = false;
            // GetComponent finds the GrabExpandBehavior added on the line above, because there is
            // only one per object.
            grab.GetComponent<GrabExpandBehavior>().originalTimeToWaitAfterMiss = 0.4f;
            grab.AddComponent<GrabRetractBehavior>().enabled = false;
            grab.AddComponent<GrabCollisionBehavior>();
            GameObject handSprite = SetupHost.Child(grab.transform, "sprite");
            // The hand's sprite starts with its renderer off.
            handSprite.AddComponent<MeshRenderer>().enabled = false;
            handSprite.AddComponent<tk2dSprite>();

            // The body the poros meet: a bump box just ahead, the catch box at the chest.
            Box(player.transform, "bump hit box", new Vector3(0.2f, 0f, 0f), new Vector3(0.1f, 0.1f, 1f));
            // The catch box spans x −0.05 to 0.15, and the bump box at 0.2 ± 0.05 spans 0.15 to
            // 0.25. The two meet edge to edge, so a poro coming from the right reaches the bump
            // box first.
            Box(player.transform, "poro hit box", new Vector3(0.05f, 0f, 0f), new Vector3(0.2f, 0.1f, 1f));
            // The obstacle, ground and projectile boxes all share one 0.1 box at the player's
            // origin.
            foreach (string box in new[] { "obstacle hit box", "ground obstacle hit box", "projectile hit box" })
            {
                Box(player.transform, box, Vector3.zero, new Vector3(0.1f, 0.1f, 1f));
            }
            SetupHost.Child<MeshRenderer>(player.transform, "shadow");
            SetupHost.Child<ParticleSystem>(player.transform, "slowed smoke");
            Part(player.transform, "slowed effect", clips);
            SetupHost.Child<ParticleSystem>(player.transform, "small ice chunks left");
            SetupHost.Child<ParticleSystem>(player.transform, "small ice chunks right");
            // This returns the prefab that StandIn.Prefab gives back, not the scene object built
            // above. GameScreen registers that prefab under "blitzcrank".
            return StandIn.Prefab(player);
        }

        /// <summary>
        /// The "poro" prefab: every behaviour PoroSpawn.ResetPoro and the collisions reach, off until
        /// its type turns it on, the children they look up, and white placeholder clips.
        /// </summary>
        public static GameObject Poro()
        {
            GameObject poro = new GameObject("poro");
            // The layer has to match Constants.GRABBABLE_LAYER as GameScreen sets it, or the grab
            // would not see the poro.
            poro.layer = PoroLayer;
            var names = new List<string> { "white_idle", "white_sleep", "white_bump_run", "white_bump_jump_not_shocked",
                "white_pre_squeeze", "white_squeeze", "white_pull", "white_stuff" };
            // This adds "white_run_no_tongue", "white_run_small_tongue" and
            // "white_run_big_tongue", all looping, for eleven clips in all.
            foreach (string tongue in new[] { "no", "small", "big" })
            {
                names.Add("white_run_" + tongue + "_tongue");
            }
            tk2dSpriteAnimation clips = Clips(poro, names);
            poro.AddComponent<MeshRenderer>();
            poro.AddComponent<tk2dSprite>();
            poro.AddComponent<tk2dSpriteAnimator>().Library = clips;
            poro.AddComponent<LocalTimeScale>();
            // The poro's own trigger box is the same 0.1 size as the player's hit boxes.
            BoxCollider box = poro.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.1f, 0.1f, 1f);
            poro.AddComponent<IAmPoroBehavior>();
            poro.AddComponent<AdjustZPositionBasedOnYPosition>();
            poro.AddComponent<MoveToLaneBehavior>();
            poro.AddComponent<RemovePastBoundaryBehavior>();
            poro.AddComponent<RunAwayFromPlayerBehavior>().enabled = false;
            poro.AddComponent<RunBackToRightSideBehavior>().enabled = false;
            poro.AddComponent<RunAlongTrackBehavior>().enabled = false;
            poro.AddComponent<PoroRunFramerateBehavior>().enabled = false;
            poro.AddComponent<ShadowBehavior>().enabled = false;
            poro.AddComponent<PoroCollisionBehavior>();
            poro.AddComponent<FadeInOrOutSpriteBehavior>().enabled = false;
            // Each listed type goes through AddComponent(Type) and a cast to Behaviour so it can
            // be switched off. A type in this list that is not a Behaviour would make the cast
            // throw InvalidCastException.
            foreach (System.Type type in new[] { typeof(OscillatingMovementBehavior), typeof(IcePoroBehavior), typeof(ArmoredPoroBehavior),
                typeof(PiratePoroBehavior), typeof(TrapPoroBehavior), typeof(FatPoroSpeedBehavior), typeof(PoisonPoroBehavior),
                typeof(MagePoroBehavior), typeof(ShieldedPoroBehavior), typeof(PoroFlungMovementBehavior), typeof(PoroSnaxBehavior),
                typeof(FollowTargetScript), typeof(MoveAlongCurveBehavior), typeof(MoveToPositionRelativeToTargetBehavior) })
            {
                ((Behaviour)poro.AddComponent(type)).enabled = false;
            }
            // The shadow has no clips: its animator is left without a library.
            Part(poro.transform, "shadow", null);
            SetupHost.Child<ParticleSystem>(poro.transform, "ghost particles");
            // Each type-specific overlay is a sprite part on the poro's clips, with its behaviour
            // added off.
            Part(poro.transform, "flame", clips).AddComponent<FirePoroOnOffBehavior>().enabled = false;
            Part(poro.transform, "barrier", clips).AddComponent<BarrieredPoroBehavior>().enabled = false;
            Part(poro.transform, "mustache", clips).AddComponent<PoroMustacheBehavior>().enabled = false;
            Part(poro.transform, "cape", clips).AddComponent<PoroCapeBehavior>().enabled = false;
            Part(poro.transform, "mage cap", clips).AddComponent<PoroMageCapBehavior>().enabled = false;
            Part(poro.transform, "poison cloud", clips).AddComponent<PoisonPoroCloudBehavior>().enabled = false;
            // These parts carry only the sprite and the animator, with no behaviour.
            foreach (string part in new[] { "mage bubble", "teleport base", "teleport beam", "pirate bag", "trap" })
            {
                Part(poro.transform, part, clips);
            }
            return StandIn.Prefab(poro);
        }

        /// <summary>
        /// A pickup prefab PowerupManager.CreatePowerup drops into a lane ("extraLifePickup", "poroSnaxPickup"):
        /// grabbable on the poro layer, with the behaviours the drop, the run, the bump and the grab reach.
        /// </summary>
        public static GameObject Pickup<T>(string name) where T : Component
        {
            GameObject pickup = new GameObject(name);
            // Being on the poro layer puts the pickup under the same grab mask as the poros.
            pickup.layer = PoroLayer;
            BoxCollider box = pickup.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(0.1f, 0.1f, 1f);
            pickup.AddComponent<LocalTimeScale>();
            pickup.AddComponent<MoveToLaneBehavior>();
            pickup.AddComponent<AdjustZPositionBasedOnYPosition>();
            pickup.AddComponent<RemovePastBoundaryBehavior>();
            // Both curves are linear: at t = 0.5 the x curve gives 0.5 and the y curve gives 0.2 →
            // 0.1. The whole fall takes timeToReachEdge = 0.5 s.
            FallToLaneBehavior fall = pickup.AddComponent<FallToLaneBehavior>();
            fall.timeToReachEdge = 0.5f;
            fall.xPositionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            fall.yPositionCurve = AnimationCurve.Linear(0f, 0.2f, 1f, 0f);
            fall.enabled = false;
            // These behaviours are switched off the same way as the poro's list, by a cast to
            // Behaviour.
            foreach (System.Type type in new[] { typeof(RunAwayFromPlayerBehavior), typeof(FollowTargetScript), typeof(ShadowBehavior),
                typeof(PowerupBumpBehavior), typeof(RunAlongTrackBehavior) })
            {
                ((Behaviour)pickup.AddComponent(type)).enabled = false;
            }
            // T is the only part that tells the two pickups apart: extra life or poro snax.
            pickup.AddComponent<T>();
            // Both pickups get the single looping "extra_life" clip, so the snax pickup looks the
            // same as the extra life.
            Part(pickup.transform, "sprite", Clips(pickup, new[] { "extra_life" }));
            Part(pickup.transform, "shadow", null);
            return StandIn.Prefab(pickup);
        }

        /// <summary>The "underConstructionSign" prefab a lane's special spawn places: the sign, its tiled middle and its back.</summary>
        private static GameObject UnderConstructionSign()
        {
            GameObject sign = new GameObject("underConstructionSign");
            // The object is tagged with the same string it is named by.
            sign.tag = "underConstructionSign";
            SetupHost.Child<tk2dTiledSprite>(sign.transform, "middle");
            SetupHost.Child(sign.transform, "back");
            sign.AddComponent<UnderConstructionSignBehavior>();
            return StandIn.Prefab(sign);
        }

        /// <summary>The level title card the intro shows: a card and its text, each fading.</summary>
        private static GameObject LevelTitleCard()
        {
            // The card is a root-level part. Its empty animator library is replaced by a second
            // library holding one looping "summonersrift" clip.
            GameObject card = Part(null, "levelTitleCard", null);
            card.GetComponent<tk2dSpriteAnimator>().Library = Clips(card, new[] { "summonersrift" });
            FadeInOrOutSpriteBehavior cardFade = card.AddComponent<FadeInOrOutSpriteBehavior>();
            // Card and text fade on the same linear 0 → 1 curve.
            cardFade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            cardFade.enabled = false;
            GameObject text = SetupHost.Child(card.transform, "text");
            text.AddComponent<UILabel>();
            FadeInOrOutTextBehavior textFade = text.AddComponent<FadeInOrOutTextBehavior>();
            // isUI is set on the text's fade, whose object carries an NGUI UILabel rather than a
            // tk2d sprite.
            textFade.isUI = true;
            textFade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            textFade.enabled = false;
            LevelTitleCardBehavior behaviour = card.AddComponent<LevelTitleCardBehavior>();
            // There is one color slot per background area, all left at the default Color (0, 0, 0,
            // 0).
            behaviour.textColors = new Color[System.Enum.GetValues(typeof(Enums.BackgroundAreas)).Length];
            behaviour.timeToDisplayFullCard = 1f;
            behaviour.enabled = false;
            return StandIn.Prefab(card);
        }

        /// <summary>Placeholder prefabs for the effects a run spawns: a sprite that can follow and unspawn itself.</summary>
        private static void Effects(params string[] names)
        {
            foreach (string name in names)
            {
                // Each effect is a root-level part with no clips, with its follow and unspawn
                // behaviours off.
                GameObject effect = Part(null, name, null);
                effect.AddComponent<FollowTargetScript>().enabled = false;
                effect.AddComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
                StandIn.RegisterPrefab(name, StandIn.Prefab(effect));
            }
        }

        /// <summary>
        /// GameScreen sets these to the upper and lower press areas, and each call replaces them.
        /// Tests pass them to Press.
        /// </summary>
        public static GameObject upper, lower;

        /// <summary>
        /// The scene: settings, camera on a track, lanes 0-5 with their spawners, managers, and the
        /// press areas.
        /// </summary>
        public static void GameScreen()
        {
            // The universal managers' settings: on their prefab while the first scene is still to create them.
            Constants constants = (GameObject.Find("_UniversalManagers") ?? Scenes.universalManagersPrefab).GetComponent<Constants>();
            // Shooting and retracting take 0.5 s each, so a full grab takes 1 s.
            constants.TIME_TO_SHOOT_GRAB = 0.5f;
            constants.TIME_TO_RETRACT_GRAB = 0.5f;
            constants.BASE_GRAB_LENGTH = 2f;
            constants.BASE_MOVEMENT_SPEED = 1f;
            constants.NUM_LANES = 5;
            // 1 << 8 = 256 selects PoroLayer only.
            constants.GRABBABLE_LAYER = 1 << PoroLayer;
            constants.FAST_TIME_ON_SCREEN = 6f;
            constants.SLOW_TIME_ON_SCREEN = 10f;
            constants.STATIC_TIME_ON_SCREEN = 100f;
            constants.TIME_TO_RETURN_TO_RIGHT = 1f;
            constants.TIME_TO_WAIT_AFTER_BOUNCE = 1;
            constants.TIME_BETWEEN_NEW_PORO_SPAWNS = 1f;
            constants.FAST_GOLD = 5;
            constants.STARTING_LIVES = 3;
            constants.MAX_LIVES = 5;
            // With one poro per extra life, each saved poro earns one, up to MAX_LIVES = 5 from
            // STARTING_LIVES = 3.
            constants.POROS_FOR_EXTRA_LIFE = 1;
            constants.GAME_OVER_SPEED = 2f;
            // These prefabs are registered before any scene object is built below, so the scene's
            // objects are made after every prefab registration.
            StandIn.RegisterPrefab("blitzcrank", Blitzcrank());
            StandIn.RegisterPrefab("poro", Poro());
            StandIn.RegisterPrefab("levelTitleCard", LevelTitleCard());
            // The effect names are registered before the Resources.Load steps further down, which
            // add parts to prefabs of the same names.
            Effects("gameScreenBackground", "bossTitleCardNGUI", "bossTitleCardNGUI-zh_CN", "baronNasher",
                "poroGrabPoof", "poroGrabCoin", "hitFlash", "lifeLostIndicator", "extraLife", "extraLifePickup", "plusGoldNGUI", "magePoroBeam", "poroSnaxEffect");
            StandIn.RegisterPrefab("extraLifePickup", Pickup<ExtraLifePickupCollisionBehavior>("extraLifePickup"));
            StandIn.RegisterPrefab("poroSnaxPickup", Pickup<PoroSnaxPickupCollisionBehavior>("poroSnaxPickup"));
            // This standalone sprite flies to its target on both axes in 0.25 s, with the flight
            // off until turned on.
            GameObject tinySnax = Part(null, "tinyPoroSnax", null);
            MoveToPositionRelativeToTargetBehavior flight = tinySnax.AddComponent<MoveToPositionRelativeToTargetBehavior>();
            flight.moveX = flight.moveY = true;
            flight.timeToArriveAtDestination = 0.25f;
            flight.enabled = false;
            StandIn.RegisterPrefab("tinyPoroSnax", StandIn.Prefab(tinySnax));
            StandIn.RegisterPrefab("underConstructionSign", UnderConstructionSign());
            // The coin burst gets a particle system with a "sparkles" child, and a magnet that has
            // no initial points and starts off.
            GameObject coins = Resources.Load<GameObject>("poroGrabCoin");
            coins.AddComponent<ParticleSystem>();
            SetupHost.Child<ParticleSystem>(coins.transform, "sparkles");
            PoroGrabCoinMagnetManagerBehavior magnet = coins.AddComponent<PoroGrabCoinMagnetManagerBehavior>();
            magnet.initialPoints = new Vector3[0];
            magnet.enabled = false;
            // The "+gold" text gets a label child, with the scale tween and the bonus effect off.
            GameObject plusGold = Resources.Load<GameObject>("plusGoldNGUI");
            SetupHost.Child<UILabel>(plusGold.transform, "text");
            plusGold.AddComponent<TweenScale>().enabled = false;
            plusGold.AddComponent<BonusTextEffectBehavior>().enabled = false;
            // This is the first of the two additions to the Baron prefab; the block below adds the
            // rest.
            Resources.Load<GameObject>("baronNasher").AddComponent<BaronNashorGameOverEatPlayerBehavior>().enabled = false;
            // Baron runs behind the player, on at the game-over speed once the run ends, and eats it.
            GameObject baron = Resources.Load<GameObject>("baronNasher");
            // The Baron's track run has keepRunningOnGameOver set.
            baron.AddComponent<LocalTimeScale>();
            baron.AddComponent<RunAlongTrackBehavior>().keepRunningOnGameOver = true;
            // None of these names holds a substring from Clips' list, so all of the Baron's clips
            // loop, "eat_head_start" included.
            tk2dSpriteAnimation baronClips = Clips(baron, new[] { "run_body", "run_head", "run_small_head", "run_legs", "run_butt", "eat_body", "eat_head_start" });
            Transform baronSprites = SetupHost.Child(baron.transform, "sprites").transform;
            foreach (string part in new[] { "body", "head", "small head", "legs", "butt" })
            {
                Part(baronSprites, part, baronClips).AddComponent<BlinkBehavior>().enabled = false;
            }
            // The acid charge is nested under the head part, so a lookup goes through
            // "sprites/head".
            Part(baronSprites.Find("head"), "acid charge", baronClips);
            baron.AddComponent<BaronNasherAnimationController>();
            // The tag and isLostLife follow the name: "extraLife" gets tag "extraLife" and false,
            // and "lifeLostIndicator" gets tag "lostLife" and true.
            foreach (string life in new[] { "lifeLostIndicator", "extraLife" })
            {
                GameObject indicator = Resources.Load<GameObject>(life);
                indicator.tag = life == "extraLife" ? "extraLife" : "lostLife";
                ExtraLifeMovementBehavior movement = indicator.AddComponent<ExtraLifeMovementBehavior>();
                movement.isLostLife = life != "extraLife";
                movement.enabled = false;
            }

            // The camera and the lanes are children of this target, so through Unity's parenting
            // they move along with the target's track run.
            Transform target = new GameObject("camera target").transform;
            target.gameObject.AddComponent<LocalTimeScale>();
            target.gameObject.AddComponent<RunAlongTrackBehavior>();
            GameObject camera = SetupHost.Child(target, "Main Camera");
            camera.tag = "MainCamera";
            Camera main = camera.AddComponent<Camera>();
            // An orthographic size of 1 shows 2 world units of height, y −1 to 1, which holds
            // every lane from y 0.6 down to −0.4.
            main.orthographicSize = 1f;
            camera.AddComponent<ShakeForTimeBehavior>().enabled = false;
            // The camera object is also its own anchor, and its transform is also the gold
            // magnet's anchor.
            CameraManager cameras = camera.AddComponent<CameraManager>();
            cameras.main = main;
            cameras.cameraTarget = target;
            cameras.anchor = camera;
            cameras.goldMagnetAnchor = camera.transform;
            camera.AddComponent<GameScreenCameraAspectRatioBehavior>();
            // These bare objects are created under the names shown.
            new GameObject("Boss Title Card Panel");
            new GameObject("level title card unit");
            new GameObject("Text Effect Panel");
            Part(new GameObject("tap to escape").transform, "sprite", null);

            // The lanes wake before the managers that spawn into them.
            GameObject[] laneObjects = new GameObject[6];
            // spawns[i] belongs to laneObjects[i]; LaneManager gets both arrays in the same order.
            SpawnManager[] spawns = new SpawnManager[6];
            for (int i = 0; i < laneObjects.Length; i++)
            {
                laneObjects[i] = SetupHost.Child(target, "Lane " + i);
                // The position is set after parenting, so it is a world position: lane 0 is at y
                // 0.6, lane 3 at 0, and lane 5 at −0.4, all at x 1.6.
                laneObjects[i].transform.position = new Vector3(1.6f, 0.6f - 0.2f * i, 0f);
                laneObjects[i].AddComponent<PoroSpawn>().enabled = false;
                laneObjects[i].AddComponent<UnderConstructionSignSpawn>().enabled = false;
                spawns[i] = laneObjects[i].AddComponent<SpawnManager>();
                // Each lane's spawner starts with an empty pattern list.
                spawns[i].patterns = new List<Enums.PoroPattern>();
            }

            GameObject managers = new GameObject("_GameManagers");
            SpeedManager speed = managers.AddComponent<SpeedManager>();
            // Base and end speeds are equal and the curve is flat at 1, so the speed stays at 1
            // whatever the row.
            speed.summonersRiftBaseSpeed = speed.summonersRiftEndSpeed = 1f;
            speed.summonersRiftSpeedCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
            speed.summonersRiftRowsToReachMaxSpeed = 50;
            // Endless runs go at their own speeds, through Shurima's lanes, counting their distance.
            speed.infiniteModeBaseSpeed = speed.infiniteModeEndSpeed = 1f;
            // Endless mode uses the very curve object set for Summoner's Rift.
            speed.infiniteModeSpeedCurve = speed.summonersRiftSpeedCurve;
            speed.infiniteRowsToReachMaxSpeed = 50;
            managers.AddComponent<InfiniteModeDistanceManager>();
            // The background lets the poros in as long after the start as after an area without a boss: in an
            // endless run, once the player has come into lane 3.
            managers.AddComponent<BackgroundManager>().timeToSpawnPoros = 3.5f;
            // Health and the run's other managers share the "_GameManagers" object with
            // LaneManager and GameManager.
            managers.AddComponent<HealthManager>();
            managers.AddComponent<TimeManager>().enabled = false;
            // The intro starts the controls after 0.5 s and is added switched off.
            IntroSequenceBehavior intro = managers.AddComponent<IntroSequenceBehavior>();
            intro.timeToStartControls = 0.5f;
            intro.enabled = false;
            managers.AddComponent<EndGameBehavior>().enabled = false;
            managers.AddComponent<BossManager>().enabled = false;
            managers.AddComponent<BossDefeatEffectManager>().enabled = false;
            managers.AddComponent<PowerupManager>().enabled = false;
            // One life is spawned before Braum.
            managers.GetComponent<PowerupManager>().numLivesToSpawnBeforeBraum = 1;
            LaneManager lanes = managers.AddComponent<LaneManager>();
            lanes.enabled = false;
            // The only pattern offered is One.
            lanes.patterns = new List<Enums.PoroPattern> { Enums.PoroPattern.One };
            // Every lane type is WhitePoro. The five start indices are all 0, 50 rows must be
            // cleared, and there are no special spawns.
            lanes.summonersRiftInfo = new LevelInfo
            {
                laneTypes = new LaneTypeList { types = new[] { Enums.SpawnableObjects.WhitePoro } },
                startIndices = new int[5],
                rowsToClear = 50,
                specialSpawns = new Enums.SpecialSpawnableObjects[0],
            };
            // Endless runs through Shurima get the same level setup as Summoner's Rift.
            lanes.shurimaInfo = lanes.summonersRiftInfo;
            lanes.lanes = laneObjects;
            lanes.spawns = spawns;
            // GameManager is added last, after every other manager on this object.
            GameManager game = managers.AddComponent<GameManager>();
            game.gameTimeScale = 1f;

            // Each child holds only its scale-and-fade behaviour (SetupHost.Child<T> adds just T),
            // so the GetComponent<Behaviour> calls below disable exactly that behaviour.
            GameObject multiplier = new GameObject("multiplier unit");
            SetupHost.Child<tk2dTextMesh>(SetupHost.Child<MultiplierScaleAndFadeBehavior>(multiplier.transform, "multiplier").transform, "text");
            SetupHost.Child<tk2dTextMesh>(SetupHost.Child<MultiplierBonusPointsScaleAndFadeBehavior>(multiplier.transform, "bonus points").transform, "text");
            multiplier.transform.Find("multiplier").GetComponent<Behaviour>().enabled = false;
            multiplier.transform.Find("bonus points").GetComponent<Behaviour>().enabled = false;
            multiplier.AddComponent<MultiplierManager>();

            GameObject lives = new GameObject("lives");
            Transform angel = SetupHost.Child(lives.transform, "guardian angel unit").transform;
            Part(angel, "burst", null);
            SetupHost.Child<ParticleSystem>(angel, "glitter particles");
            SetupHost.Child<ParticleSystem>(angel, "heart particles");
            // The LivesUIManager sits on a "markers" child, while the five markers it holds are
            // siblings of that child under "lives".
            LivesUIManager livesUI = SetupHost.Child<LivesUIManager>(lives.transform, "markers");
            // Five markers match MAX_LIVES = 5.
            livesUI.markers = new GameObject[5];
            for (int i = 0; i < livesUI.markers.Length; i++)
            {
                livesUI.markers[i] = SetupHost.Child(lives.transform, "life " + i);
                livesUI.markers[i].AddComponent<ShakeForTimeBehavior>().enabled = false;
                SetupHost.Child(livesUI.markers[i].transform, "fill");
                SetupHost.Child(livesUI.markers[i].transform, "outline");
            }

            GameObject arrows = new GameObject("control arrows");
            foreach (string arrow in new[] { "up arrow", "down arrow" })
            {
                // Each arrow is an NGUI widget whose alpha tween starts off.
                SetupHost.Child<UIWidget>(arrows.transform, arrow).gameObject.AddComponent<TweenAlpha>().enabled = false;
            }
            arrows.AddComponent<ControlArrowManager>();

            GameObject controls = new GameObject("controls");
            // Only '/' splits the path, so "control scheme pressing hemispheres: left panel" is
            // one object's name, colon included, with "web panels" made under it.
            Transform web = SetupHost.ChildPath(controls.transform, "control scheme pressing hemispheres: left panel/web panels").transform;
            upper = Hemisphere(web, "upper");
            lower = Hemisphere(web, "lower");
            // ControlsManager is added only after both hemispheres exist under it.
            controls.AddComponent<ControlsManager>();
        }

        /// <summary>
        /// The game screen whose popups hold the results (SetupHost's), hidden as the scene keeps them
        /// until the transition into the screen shows and hides its popups.
        /// </summary>
        public static void GameScreenWithResults()
        {
            GameScreen();
            // ResultsPopup returns the "results popup" root, created active.
            GameObject results = SetupHost.ResultsPopup();
            // Hiding it here makes the popup start hidden.
            results.SetActive(false);
            // This overwrites the empty "game over popup" that SetupHost's popups made. It relies
            // on "_ScreenAndPopupManager" being active; SetupHost.Register and Start build it
            // before the screen builder. Without it, GameObject.Find returns null and this line
            // throws.
            GameObject.Find("_ScreenAndPopupManager").GetComponent<PopupCollection>().gameOverPopup = results;
        }

        private static GameObject Hemisphere(Transform web, string side)
        {
            // For side "upper" this makes "upper left panel/upper left hemisphere" under the web
            // panels, reusing any part of that path that already exists.
            GameObject hemisphere = SetupHost.ChildPath(web, side + " left panel/" + side + " left hemisphere");
            PressingHemisphereClickScript press = hemisphere.AddComponent<PressingHemisphereClickScript>();
            // A press is a tap only up to 0.2 s; the script starts off.
            press.maxTapTime = 0.2f;
            press.enabled = false;
            return hemisphere;
        }

        /// <summary>Holds a press area for the given frames.</summary>
        public static void Press(GameObject area, int frames)
        {
            // Press and release go to the area through UICamera.Notify, the same path
            // SetupHost.Click uses, with StandIn.Run called for the given frames in between.
            UICamera.Notify(area, "OnPress", true);
            StandIn.Run(frames);
            UICamera.Notify(area, "OnPress", false);
        }
    }
}
