/*
 * Builds a whole game screen out of bare GameObjects and reflection-filled components, then plays
 * the story run through every boss and Baron Nashor in one test, beside a small test of Singed's
 * poison-trail hit box. Setup runs inside the callback given to SetupHost.Start or StandIn.Build.
 * Library supplies the shared tk2d clips; Player, Boss, Baron, Missile and Empty register prefabs
 * under the names the game looks up; Phases rewrites each boss's attack manager; GameScreen lays
 * out the camera, lanes, managers and popups last. The test then summons bosses through
 * BossManager, steps frames with StandIn.Run and RunUntil, and forces grabs and punches by calling
 * the collision behaviours directly. Gold, kill count, nextBoss and the statistics accumulate
 * across bosses, so each boss's assertions depend on every boss before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J3: in one run, each boss in story order is summoned, fights through its phases, takes the hits its health
    /// allows and is defeated, paying out its gold; last Baron Nashor, beaten by punched minions and from inside his belly,
    /// whose defeat leads to the victory, the outro comic and the results (J13).</summary>
    public class J3BossFightTests
    {
        // Clips that end (and drive the fight onward); every other placeholder clip loops.
        static readonly string[] OnceClips = ("entrance_body_start entrance_body_end entrance_body_swing entrance_body_fall entrance_body_end_fall entrance_rope jump_body_prep jump_body jump_body_end tossed_body punched_body punched_body_end "
            + "defeated_body_start defeated_body whistle_body jump_body_prep_no_shield jump_body_no_shield jump_body_end_no_shield "
            + "tossed_body_no_shield punched_body_no_shield punched_body_end_no_shield tossed_body_small punched_body_small punched_body_end_small "
            + "jump_body_prep_small jump_body_small jump_body_end_small hit_head hit_small_head hit_legs eat_body eat_head_start internal_punch_body internal_punch_head "
            + "explode_body explode_head ice_appear ice_disappear explosion singed_title_card_exit velkoz_title_card_flourish velkoz_title_card_exit annie_title_card_flourish "
            + "katarina_title_card_flourish katarina_title_card_exit baronnasher_title_card_flourish dagger_toss_body void_rift_open void_rift_hit boss_toss boss_uppercut boss_uppercut_end").Split(' ');
        /// <summary>
        /// The two arrays split the clip names by wrap mode. OnceClips become Once clips that
        /// finish; LoopClips become Loop clips that repeat. A name in neither array has no clip in
        /// the library at all. Library puts the Once clips first, so a clip index such as
        /// void_rift_hit's is its position in OnceClips.
        /// </summary>
        static readonly string[] LoopClips = ("run_body run_legs run_head run_front_arm run_back_arm run_butt run_small_head "
            + "idle_body slow_down_body grabbed_body pulled_body grabbed_body_no_shield pulled_body_no_shield "
            + "run_left_arm run_right_arm void_rift_loop death_lotus_projectile_idle stopped_legs run_body_small grabbed_body_small pulled_body_small defeated_body_small explode_body_end explode_legs_end explode_butt_end eat_head_blitzcrank mobile_escape").Split(' ');

        /// <summary>Blitzcrank's controller, which uppercuts the tossed boss as the player does.</summary>
        class Champion : BlitzcrankAnimationController
        {
            /// <summary>
            /// Each override is empty (ShadowY reports 0), which keeps the sprite, shadow and
            /// victory presentation inert and leaves the rest of BlitzcrankAnimationController as
            /// it is. The test casts PlayerAnimationController.instance to this type to read
            /// isPunching.
            /// </summary>
            public override void ResumeAllAnimations() { }
            public override float ShadowY(bool getLocal = false) { return 0f; }
            public override void PlayPixSlowDownSequence(bool enabled) { }
            public override void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false) { }
            public override void PlayEndGrabAnimation() { }
            public override void PlayVictoryPunchAnimation() { }
            public override void PlayVictoryRunAnimation() { }
        }

        /// <summary>The champion prefab: the grab with its hit logic, the arm and chain it hangs from.</summary>
        static void Player(tk2dSpriteAnimation library)
        {
            // Most behaviours are added switched off, so only the game's own scripts turn them on.
            // The few left on from the first frame are FollowTargetScript, BoundedMovement,
            // GrabCollisionBehavior, ShadowBehavior, AdjustZPositionBasedOnYPosition and the
            // Champion controller. The finished root is registered under the name blitzcrank.
            var player = new GameObject("blitzcrank");
            player.AddComponent<FollowTargetScript>();
            player.AddComponent<Champion>();
            player.AddComponent<StunnedBehavior>().enabled = false;
            player.AddComponent<FrozenBehavior>().enabled = false;
            player.AddComponent<SlowPlayerBehavior>().enabled = false;
            player.AddComponent<FullSlowPlayerBehavior>().enabled = false;
            // Stepping back from a punched Lissandra or Annie, relative to itself.
            player.AddComponent<MoveToPositionRelativeToTargetBehavior>().enabled = false;
            // Pointing the target at the player's own transform means any relative move is
            // measured from where the player already stands.
            player.GetComponent<MoveToPositionRelativeToTargetBehavior>().target = player.transform;
            player.AddComponent<BoundedMovement>();
            player.AddComponent<PlayerMovementBehavior>().enabled = false;
            player.AddComponent<MoveToLaneBehavior>().enabled = false;
            player.AddComponent<FireBehavior>().enabled = false;
            player.AddComponent<WhimsyTransformBehavior>().enabled = false;
            // Once Lulu's whimsy shot enables it, the transformation lasts 3 s. The test only
            // records whether it was ever enabled during her fight.
            player.GetComponent<WhimsyTransformBehavior>().timeToLast = 3f;
            // The sprite parts are made by StandIn.Part with the shared library. The Find calls
            // below on "flash", "door" and "right arm" depend on these exact names existing under
            // sprites.
            var sprites = Child(player.transform, "sprites").transform;
            // The sprite parts the uppercut plays, the hit boxes it turns off meanwhile.
            foreach (string part in new[] { "head", "body", "left arm", "right arm", "legs", "door", "flash" })
            {
                StoryHost.Part(sprites, part, library);
            }
            // The slowed effect hangs on the root, not under sprites, so it does not go with the
            // sprite parts the uppercut plays.
            StoryHost.Part(player.transform, "slowed effect", library);
            sprites.Find("flash").gameObject.AddComponent<SetInvisibleAfterAnimationCompleteBehavior>().enabled = false;
            Child(sprites.Find("door"), "smoke 1").AddComponent<ParticleSystem>();
            Child(sprites.Find("door"), "smoke 2").AddComponent<ParticleSystem>();
            foreach (string part in new[] { "slowed smoke", "small ice chunks left", "small ice chunks right" })
            {
                Child(player.transform, part).AddComponent<ParticleSystem>();
            }
            // Three trigger boxes hang under the root. The "poro hit box" the test moves around is
            // a separate scene object, not one of these.
            foreach (string box in new[] { "projectile hit box", "obstacle hit box", "ground obstacle hit box" })
            {
                Child(player.transform, box).AddComponent<BoxCollider>().isTrigger = true;
            }
            // The grab position sits under the right arm. The grab itself is a sibling of sprites,
            // with its sprite and anchor point below it.
            Child(sprites.Find("right arm"), "grab position");
            var grab = Child(player.transform, "grab");
            var grabSprite = Child(grab.transform, "sprite");
            grabSprite.AddComponent<MeshRenderer>();
            grabSprite.AddComponent<tk2dSprite>();
            Child(grabSprite.transform, "anchor point");
            // The chain is a tiled sprite under sprites. Its scale behaviour and the grab's expand
            // and retract stay off until a grab is thrown. GrabCollisionBehavior stays on, because
            // the test calls Init and CheckCollision on it.
            var chain = Child(sprites, "chain");
            chain.AddComponent<MeshRenderer>();
            chain.AddComponent<tk2dTiledSprite>();
            chain.AddComponent<GrabChainScaleBehavior>().enabled = false;
            grab.AddComponent<GrabExpandBehavior>().enabled = false;
            grab.AddComponent<GrabRetractBehavior>().enabled = false;
            grab.AddComponent<GrabCollisionBehavior>();
            // Inside Baron Nashor: the taps that break out, and the victory run after.
            player.AddComponent<BreakOutOfNasherBehavior>().enabled = false;
            // The break-out loop at the end sends exactly numTapsToFree taps, so this value sets
            // how many touches the test issues: here two.
            player.GetComponent<BreakOutOfNasherBehavior>().numTapsToFree = 2;
            Child(player.transform, "shadow");
            player.AddComponent<ShadowBehavior>();
            player.AddComponent<AdjustZPositionBasedOnYPosition>();
            var victory = player.AddComponent<PlayerVictoryMovementBehavior>();
            victory.enabled = false;
            victory.movementTime = 1f;
            // Both curves have keys (0,0) and (1,0), so they are flat at zero. The victory run
            // therefore spends its 1 s, and the jump its 0.5 s, without displacing the player.
            victory.horizontalMovementCurve = victory.verticalMovementCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
            var jump = player.AddComponent<VictoryJumpMovementBehavior>();
            jump.enabled = false;
            jump.timeToComeToStop = 0.5f;
            // The jump reuses the very curve object assigned to the victory run's vertical curve.
            jump.yMovementCurve = victory.verticalMovementCurve;
            StandIn.RegisterPrefab("blitzcrank", StandIn.Prefab(player));
        }

        /// <summary>Placeholder tk2d clips: a name, 20 fps, 4 frames, looping or once.</summary>
        static tk2dSpriteAnimation Library(GameObject owner)
        {
            // Every call builds fresh clips. The shared library and each title-card piece
            // therefore get separate libraries with the same clip names.
            var library = owner.AddComponent<tk2dSpriteAnimation>();
            library.clips = OnceClips.Select(n => Clip(n, tk2dSpriteAnimationClip.WrapMode.Once))
                .Concat(LoopClips.Select(n => Clip(n, tk2dSpriteAnimationClip.WrapMode.Loop))).ToArray();
            return library;
        }

        /// <summary>
        /// Each clip has four empty frames at 20 fps, so a Once clip finishes 4 / 20 = 0.2 s after
        /// it starts.
        /// </summary>
        static tk2dSpriteAnimationClip Clip(string name, tk2dSpriteAnimationClip.WrapMode wrap)
        {
            return new tk2dSpriteAnimationClip { name = name, fps = 20, wrapMode = wrap,
                frames = Enumerable.Range(0, 4).Select(i => new tk2dSpriteAnimationFrame()).ToArray() };
        }

        /// <summary>
        /// Creates an empty object parented under parent. Unlike Empty, it registers no prefab.
        /// </summary>
        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }

        /// <summary>A boss prefab: sprite parts under "sprites", a shadow, a hit box and the boss's components.</summary>
        static GameObject Boss(string name, tk2dSpriteAnimation library, string[] parts, params Type[] components)
        {
            // The root's trigger box is one unit on each side. This is the box the grab and the
            // poro hit box meet on every boss and on Pix.
            var root = new GameObject(name);
            var box = root.AddComponent<BoxCollider>();
            box.size = Vector3.one;
            box.isTrigger = true;
            var sprites = Child(root.transform, "sprites").transform;
            foreach (string part in parts)
            {
                // A part with a slash is nested. "shield/particles" finds sprites/shield and
                // creates "particles" under it, so a parent part must come earlier in the array
                // than its children. A part without a slash goes straight under sprites.
                var go = Child(part.Contains("/") ? sprites.Find(part.Substring(0, part.LastIndexOf('/'))) : sprites, part.Substring(part.LastIndexOf('/') + 1));
                // Names ending in "particles" or "trail", plus "petals", get only a ParticleSystem
                // and skip the rest of the loop. Singed's "poison trail" and Lulu's "petals", for
                // example, get no renderer, sprite, animator or blink.
                if (part.EndsWith("particles") || part.EndsWith("trail") || part == "petals")
                {
                    go.AddComponent<ParticleSystem>();
                    continue;
                }
                // The shield also gets a box and Singed's shield collision, switched off. It then
                // falls through to the sprite components every other part gets.
                if (part == "shield")
                {
                    go.AddComponent<BoxCollider>();
                    go.AddComponent<SingedShieldCollisionBehavior>().enabled = false;
                }
                // Each sprite part animates from the shared library and can blink; the blink
                // starts off.
                go.AddComponent<MeshRenderer>();
                go.AddComponent<tk2dSprite>();
                go.AddComponent<tk2dSpriteAnimator>().Library = library;
                go.AddComponent<BlinkBehavior>().enabled = false;
            }
            var shadow = Child(root.transform, "shadow");
            shadow.AddComponent<MeshRenderer>();
            shadow.AddComponent<tk2dSprite>();
            // LocalTimeScale, ShadowBehavior and AdjustZPositionBasedOnYPosition go on every boss
            // root, before the boss-specific components.
            root.AddComponent<LocalTimeScale>();
            root.AddComponent<ShadowBehavior>();
            root.AddComponent<AdjustZPositionBasedOnYPosition>();
            // As on the prefabs, the actions wait switched off until the boss's scripts turn them on.
            foreach (Type t in components)
            {
                // AddComponent(Type) returns a Component. The cast to Behaviour requires every
                // type in components to be a Behaviour, or it throws.
                var c = (Behaviour)root.AddComponent(t);
                // Gangplank's spawner leaves his controller on: it plays his rope entrance as he appears; Lulu's, Vel'Koz's,
                // Annie's and Katarina's leave their entrance on.
                c.enabled = typeof(BossCollisionBehavior).IsAssignableFrom(t) || t == typeof(GangplankAnimationController) || OnEntrances.Contains(t);
                // Placeholder inspector values: flat movement curves, half-second timings, two shots.
                foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(AnimationCurve)))
                {
                    f.SetValue(c, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0)));
                }
                // Every public tk2dSpriteAnimation field points at the shared library.
                foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(tk2dSpriteAnimation)))
                {
                    f.SetValue(c, library);
                }
                // Because && binds tighter than ||, this selects float fields whose names start
                // with "time", plus a field named verticalMovementDuration. Each selected field is
                // set to 0.5.
                foreach (var f in t.GetFields().Where(f => f.FieldType == typeof(float) && f.Name.StartsWith("time") || f.Name == "verticalMovementDuration"))
                {
                    f.SetValue(c, 0.5f);
                }
                // On types without numTimesToShoot, GetField returns null and the ?. skips the
                // call. Where the field exists, the boss shoots twice.
                t.GetField("numTimesToShoot")?.SetValue(c, 2);
            }
            // A boss that has a MoveToLaneBehavior is flagged as a boss on it. Baron turns this
            // flag back off on his own prefab afterwards.
            MoveToLaneBehavior moveToLane = root.GetComponent<MoveToLaneBehavior>();
            if (moveToLane != null)
            {
                moveToLane.isBoss = true;
            }
            // The prefab is registered under its pool name, such as "singed". The root is returned
            // so Phases and the test setup can adjust it further.
            StandIn.RegisterPrefab(name, StandIn.Prefab(root));
            return root;
        }

        /// <summary>The game screen, entered directly: its camera, title cards, punch and defeat effects,
        /// lanes with the bosses' spawners, its managers (the run's speed, background, bosses, time, powerups, controls,
        /// health and end), and the victory's UI and popups.</summary>
        static void GameScreen()
        {
            // The order matters: "camera target" must exist before GameObject.Find fetches it two
            // lines down, and "piece 1" must exist before the tween wiring finds it.
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>().orthographic = true;
            // The camera target's local time runs at factor 1, the same rate as game time.
            new GameObject("camera target").AddComponent<LocalTimeScale>().factor = 1f;
            var cameras = new GameObject("cameras").AddComponent<CameraManager>();
            cameras.main = cam.GetComponent<Camera>();
            cameras.cameraTarget = GameObject.Find("camera target").transform;
            cam.AddComponent<ShakeForTimeBehavior>().enabled = false;
            cam.AddComponent<MoveToPositionRelativeToTargetBehavior>().enabled = false;
            cameras.uiCamera = new GameObject("UI Camera").AddComponent<Camera>();
            cameras.anchor = new GameObject("UI anchor");
            cameras.anchor.AddComponent<ShakeForTimeBehavior>().enabled = false;
            cameras.goldMagnetAnchor = cameras.anchor.transform;
            new GameObject("Boss Title Card Panel");
            var titleCard = new GameObject("bossTitleCard");
            foreach (string piece in new[] { "piece 1", "piece 2", "flavor", "flourish" })
            {
                var go = Child(titleCard.transform, piece);
                go.AddComponent<TweenPosition>().enabled = false;
                go.AddComponent<MeshRenderer>();
                go.AddComponent<tk2dSprite>();
                // Each title-card piece gets its own library from Library(go), separate from the
                // shared one.
                go.AddComponent<tk2dSpriteAnimator>().Library = Library(go);
                go.AddComponent<UILabel>();
                // Each piece gets a linear 0-to-1 alpha curve. The fade stays off until the card
                // behaviour starts it.
                go.AddComponent<FadeInOrOutSpriteBehavior>().alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                go.GetComponent<FadeInOrOutSpriteBehavior>().enabled = false;
            }
            Child(titleCard.transform, "flash").AddComponent<PunchEffectBackgroundFlashBehavior>().enabled = false;
            var card = titleCard.AddComponent<BossTitleCardBehavior>();
            card.enabled = false;
            // The card holds 0.5 s in the middle before it leaves.
            card.timeToLeaveMiddle = 0.5f;
            // Gangplank's card turns in and out; both cards flash when they arrive and start the fight when they have left.
            var gangplankCard = Child(titleCard.transform, "gangplankCard");
            Child(gangplankCard.transform, "flag").AddComponent<tk2dSpriteAnimator>();
            var gangplank = titleCard.AddComponent<GangplankTitleCardBehavior>();
            gangplank.enabled = false;
            gangplank.timeToLeaveMiddle = 0.5f;
            // NGUI's onFinished on piece 1's slide calls MakeFlash and then StartFight on the
            // regular card, in that order. The delegates are bound by method name strings, so the
            // fight for every boss except Gangplank begins only when this tween ends.
            titleCard.transform.Find("piece 1").GetComponent<TweenPosition>().onFinished.AddRange(new[] { new EventDelegate(card, "MakeFlash"), new EventDelegate(card, "StartFight") });
            // Gangplank's card is driven by the end of the rotation tween instead of piece 1's
            // slide, with the same two calls on its own behaviour.
            gangplankCard.AddComponent<TweenRotation>().onFinished.AddRange(new[] { new EventDelegate(gangplank, "MakeFlash"), new EventDelegate(gangplank, "StartFight") });
            new GameObject("level title card unit");
            // The background of a killing uppercut, its flash spinning, fading and scaling.
            var punchBackground = new GameObject("punch effect background");
            var punchFlash = Child(punchBackground.transform, "flash");
            punchFlash.AddComponent<MeshRenderer>();
            punchFlash.AddComponent<tk2dSprite>();
            punchFlash.AddComponent<RotateObjectBehavior>().enabled = false;
            // Fade and scale both run 0 to 1 over a unit curve. The next line switches them off
            // together, and the manager that drives them is off as well, with 0.5 s to show.
            punchFlash.AddComponent<FadeInOrOutSpriteBehavior>().alphaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            punchFlash.AddComponent<ScaleSpriteUpOrDownBehavior>().scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            punchFlash.GetComponent<FadeInOrOutSpriteBehavior>().enabled = punchFlash.GetComponent<ScaleSpriteUpOrDownBehavior>().enabled = false;
            punchFlash.AddComponent<PunchEffectBackgroundFlashBehavior>().enabled = false;
            punchBackground.AddComponent<PunchEffectBackgroundManager>().enabled = false;
            punchBackground.GetComponent<PunchEffectBackgroundManager>().timeToShow = 0.5f;
            new GameObject("You Have Slain Panel");
            new GameObject("game screen camera").AddComponent<GameScreenCameraAspectRatioBehavior>();
            var lanes = new GameObject("lanes").AddComponent<LaneManager>();
            lanes.summonBoss = true;
            // Creates six lanes, named "Lane 0" to "Lane 5".
            lanes.lanes = Enumerable.Range(0, 6).Select(i => new GameObject("Lane " + i)).ToArray();
            foreach (GameObject lane in lanes.lanes)
            {
                // The lane index is read back from the name: character 5 of "Lane 3" is '3', so y
                // = 0.5 − 0.25 × 3 = −0.25. Lane 0 sits at 0.5 and lane 5 at −0.75. Reading one
                // character works only for single-digit indices.
                lane.transform.position = new Vector3(0, 0.5f - 0.25f * (lane.name[5] - '0'), 0);
            }
            // One SpawnManager is added per lane, in lane order, so spawns[3] belongs to lane 3.
            lanes.spawns = lanes.lanes.Select(l => l.AddComponent<SpawnManager>()).ToArray();
            // All ten boss spawners sit disabled on lane 3. This is why the test summons every
            // boss through spawns[3].
            foreach (Type spawner in Spawners)
            {
                ((Behaviour)lanes.lanes[3].AddComponent(spawner)).enabled = false;
            }
            // The under-construction sign spawn sits alone, disabled, on lane 1.
            lanes.lanes[1].AddComponent<UnderConstructionSignSpawn>().enabled = false;
            var arrows = new GameObject("control arrows");
            foreach (string arrow in new[] { "up arrow", "down arrow" })
            {
                var go = Child(arrows.transform, arrow);
                go.AddComponent<UISprite>();
                go.AddComponent<TweenAlpha>();
            }
            arrows.AddComponent<ControlArrowManager>().enabled = false;
            var managers = new GameObject("_GameManagers");
            var speed = managers.AddComponent<SpeedManager>();
            speed.summonersRiftSpeedCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            // The Summoner's Rift speed rises linearly from 0 to 1 over 10 rows.
            speed.summonersRiftRowsToReachMaxSpeed = 10;
            managers.AddComponent<BackgroundManager>();
            // The story starts at Singed. The test checks nextBoss against Bosses, in order,
            // starting from here.
            managers.AddComponent<BossManager>().nextBoss = Enums.BossType.Singed;
            managers.AddComponent<TimeManager>();
            managers.AddComponent<PowerupManager>().enabled = false;
            // A gameTimeScale of 1 runs game time at the normal rate.
            managers.AddComponent<GameManager>().gameTimeScale = 1f;
            managers.AddComponent<ControlsManager>();
            // Two nested panel objects lead down to "web panels". The two left hemispheres hang
            // under that, each with its click script off.
            var web = Child(Child(managers.transform, "control scheme pressing hemispheres: left panel").transform, "web panels").transform;
            Child(Child(web, "upper left panel").transform, "upper left hemisphere").AddComponent<PressingHemisphereClickScript>().enabled = false;
            Child(Child(web, "lower left panel").transform, "lower left hemisphere").AddComponent<PressingHemisphereClickScript>().enabled = false;
            // The boss defeat effects, health and end of game all start switched off.
            managers.AddComponent<BossDefeatEffectManager>().enabled = false;
            managers.AddComponent<HealthManager>().enabled = false;
            managers.AddComponent<EndGameBehavior>().enabled = false;
            // The victory: the top UI bar that comes back, the boss gold text, the camera flash and the victory border; the
            // victory, outro comic and results popups (the results shown, so that they wake as the transition into the screen
            // would wake them; the victory popup hides them).
            var ui = new GameObject("game UI");
            // SetupHost.ChildPath creates "UI Panel/top ui bar" under ui. The units in the loop
            // below become children of the bar, with "gold unit/gold" nested one level further.
            var bar = SetupHost.ChildPath(ui.transform, "UI Panel/top ui bar");
            bar.AddComponent<TweenPosition>().enabled = false;
            foreach (string unit in new[] { "story unit", "infinite unit", "gold unit/gold", "item 1 window", "item 2 window" })
            {
                SetupHost.ChildPath(bar.transform, unit);
            }
            ui.AddComponent<UIVisibilityManager>();
            // The boss gold text is a prefab registered through Empty, with three labels as
            // children. Its fade and tally start off.
            var goldText = Empty("bossPlusGoldNGUI");
            goldText.AddComponent<TweenScale>();
            goldText.AddComponent<TweenPosition>();
            Child(goldText.transform, "breakthrough text").AddComponent<UILabel>();
            Child(goldText.transform, "streak text").AddComponent<UILabel>();
            var text = Child(goldText.transform, "text");
            text.AddComponent<UILabel>();
            var fade = text.AddComponent<FadeInOrOutTextBehavior>();
            fade.isUI = true;
            fade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            fade.enabled = false;
            text.AddComponent<TallyTextBehavior>().enabled = false;
            // The camera flash hangs under the camera target found above. With endAlpha 1 and a
            // 0-to-1 curve, it fades fully in once enabled.
            var flash = SetupHost.Child<FadeInOrOutSpriteBehavior>(cameras.cameraTarget, "camera flash");
            flash.gameObject.AddComponent<UISprite>();
            flash.isUI = true;
            flash.endAlpha = 1f;
            flash.alphaCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            flash.enabled = false;
            // The border starts with its sprite off. The final assertions check that the victory
            // turns it on.
            new GameObject("victory border").AddComponent<UISprite>().enabled = false;
            // An object named _ScreenAndPopupManager with a PopupCollection must already exist
            // when this runs. Otherwise Find returns null and GetComponent throws.
            var popups = GameObject.Find("_ScreenAndPopupManager").GetComponent<PopupCollection>();
            popups.victoryPopup = new GameObject("victory popup");
            // The victory and outro comic popups start inactive, and the popup flow activates them
            // later.
            popups.victoryPopup.SetActive(false);
            popups.outroComicPopup = new GameObject("outro comic popup");
            popups.outroComicPopup.SetActive(false);
            SetupHost.Child<TweenScale>(popups.outroComicPopup.transform, "circle").enabled = false;
            SetupHost.Child<UISprite>(popups.outroComicPopup.transform, "panel");
            var comic = popups.outroComicPopup.AddComponent<OutroComicBehavior>();
            // One chained assignment sets all five comic timings to 0.5 s each.
            comic.preCircleTime = comic.initialCircleScaleTime = comic.winkTime = comic.finalCircleScaleTime = comic.blackScreenTime = 0.5f;
            // The popup from SetupHost.ResultsPopup serves as gameOverPopup, which is the last
            // popup the test waits for.
            popups.gameOverPopup = SetupHost.ResultsPopup();
        }

        /// <summary>
        /// This order only decides the order in which the spawners are added to lane 3. Story order
        /// is set by BossManager.
        /// </summary>
        static readonly Type[] Spawners = { typeof(SingedSpawn), typeof(VeigarSpawn), typeof(TwitchSpawn), typeof(VelKozSpawn), typeof(KatarinaSpawn), typeof(LuluSpawn), typeof(GangplankSpawn), typeof(JinxSpawn), typeof(LissandraSpawn), typeof(AnnieSpawn) };

        /// <summary>
        /// Entrance behaviours listed here start enabled. The other entrances (Jinx's, Lissandra's,
        /// Baron's) start off, like the rest of their bosses' actions.
        /// </summary>
        static readonly Type[] OnEntrances = { typeof(LuluEntranceBehavior), typeof(VelKozEntranceBehavior), typeof(AnnieEntranceBehavior), typeof(KatarinaEntranceBehavior) };

        /// <summary>
        /// For these four bosses the test expects a HitByBossAttackEvent during the fight. It also
        /// expects a PlayerFrozenEvent for Lissandra, or a PlayerStunnedEvent for the other three.
        /// </summary>
        static readonly Enums.BossType[] Attackers = { Enums.BossType.Lulu, Enums.BossType.Lissandra, Enums.BossType.VelKoz, Enums.BossType.Katarina };

        /// <summary>
        /// These two types are put first in every story boss's component list and in Baron's; Pix
        /// and Tibbers get their own lists.
        /// </summary>
        static readonly Type[] Grabbable = { typeof(MoveToLaneBehavior), typeof(RunAlongTrackBehavior) };

        /// <summary>The bosses in story order up to Baron Nashor: pool, sprite parts and the components of the prefab.</summary>
        static readonly (Enums.BossType, string, string[], Type[])[] Bosses = {
            (Enums.BossType.Singed, "singed", new[] { "body", "legs", "back arm", "front arm", "shield", "shield/particles", "poison trail" }, Grabbable.Concat(new[] {
                typeof(SingedTossedBodyMovementBehavior), typeof(SingedPunchedBodyMovementBehavior), typeof(SingedMoveTowardsPlayerBehavior), typeof(SingedFlingBehavior),
                typeof(SingedChargeFlingBehavior), typeof(SingedFireFlingBehavior), typeof(SingedPoisonTrailBehavior), typeof(SingedInsanityPotionBehavior),
                typeof(SingedCollisionBehavior), typeof(SingedAnimationController), typeof(SingedBlinkAndDestroyBehavior), typeof(SingedBossManager) }).ToArray()),
            (Enums.BossType.Jinx, "jinx", new[] { "body" }, Grabbable.Concat(new[] { typeof(JinxTossedBodyMovementBehavior), typeof(JinxPunchedBodyMovementBehavior),
                typeof(JinxMoveTowardsPlayerBehavior), typeof(JinxMoveIntoGrabbableRangeBehavior), typeof(JinxSummonPorosBehavior), typeof(FollowPlayerBehavior),
                typeof(JinxChargeGunBehavior), typeof(JinxFireMissileBehavior), typeof(JinxShootingBehavior), typeof(JinxTossChomperBehavior), typeof(JinxEntranceBehavior),
                typeof(JinxCollisionBehavior), typeof(JinxAnimationController), typeof(JinxBlinkAndDestroyBehavior), typeof(JinxBossManager) }).ToArray()),
            (Enums.BossType.Lulu, "lulu", new[] { "body", "petals" }, Grabbable.Concat(new[] { typeof(LuluTossedBodyMovementBehavior), typeof(LuluPunchedBodyMovementBehavior),
                typeof(LuluMoveTowardsPlayerBehavior), typeof(LuluSummonPorosBehavior), typeof(FollowPlayerBehavior), typeof(LuluChargeWhimsyShotBehavior),
                typeof(LuluFireWhimsyShotBehavior), typeof(LuluWhimsyShootingBehavior), typeof(LuluShieldPorosBehavior), typeof(LuluSlowBlitzBehavior),
                typeof(LuluCollisionBehavior), typeof(LuluEntranceBehavior), typeof(LuluAnimationController), typeof(LuluBlinkAndDestroyBehavior), typeof(LuluBossManager) }).ToArray()),
            (Enums.BossType.Lissandra, "lissandra", new[] { "body" }, Grabbable.Concat(new[] { typeof(LissandraTossedBodyMovementBehavior),
                typeof(LissandraPunchedBodyMovementBehavior), typeof(LissandraMoveTowardsPlayerBehavior), typeof(LissandraSummonPorosBehavior), typeof(FollowPlayerBehavior),
                typeof(MoveToPositionRelativeToTargetBehavior), typeof(LissandraChargeIceShotBehavior), typeof(LissandraFireIceShotBehavior), typeof(LissandraShootingBehavior),
                typeof(LissandraClawBehavior), typeof(LissandraFireClawBehavior), typeof(LissandraFreezeGroundBehavior), typeof(LissandraBumpPlayerToMiddleBehavior),
                typeof(LissandraMoveAroundPlayerBehavior), typeof(LissandraEntranceBehavior), typeof(LissandraCollisionBehavior), typeof(LissandraAnimationController),
                typeof(LissandraBlinkAndDestroyBehavior), typeof(LissandraBossManager) }).ToArray()),
            (Enums.BossType.Veigar, "veigar", new[] { "body" }, Grabbable.Concat(new[] { typeof(VeigarTossedBodyMovementBehavior), typeof(VeigarPunchedBodyMovementBehavior),
                typeof(VeigarMoveTowardsPlayerBehavior), typeof(VeigarSummonPorosBehavior), typeof(FollowPlayerBehavior), typeof(VeigarChargePrimordialBurstBehavior),
                typeof(VeigarFirePrimordialBurstBehavior), typeof(VeigarPrimordialBurstBehavior), typeof(VeigarCollisionBehavior),
                typeof(VeigarAnimationController), typeof(VeigarBlinkAndDestroyBehavior), typeof(VeigarBossManager) }).ToArray()),
            (Enums.BossType.Gangplank, "gangplank", new[] { "body", "head", "legs", "front arm", "back arm", "rope", "front arm/parrley burst" }, Grabbable.Concat(new[] {
                typeof(GangplankTossedBodyMovementBehavior), typeof(GangplankPunchedBodyMovementBehavior), typeof(GangplankMoveTowardsPlayerBehavior),
                typeof(GangplankSummonPorosBehavior), typeof(FollowPlayerBehavior), typeof(GangplankChargeParrleyBehavior), typeof(GangplankFireParrleyBehavior),
                typeof(GangplankParrleyBehavior), typeof(GangplankCannonBarrageBehavior), typeof(GangplankCollisionBehavior), typeof(GangplankAnimationController), typeof(GangplankBlinkAndDestroyBehavior),
                typeof(GangplankBossManager) }).ToArray()),
            (Enums.BossType.Twitch, "twitch", new[] { "body", "front arm" }, Grabbable.Concat(new[] { typeof(TwitchTossedBodyMovementBehavior), typeof(TwitchPunchedBodyMovementBehavior),
                typeof(TwitchMoveTowardsPlayerBehavior), typeof(TwitchSummonPorosBehavior), typeof(MoveToPositionRelativeToTargetBehavior), typeof(TwitchAmbushBehavior),
                typeof(TwitchInvisibilityBehavior), typeof(TwitchSpawnManholeAndAttackBehavior), typeof(TwitchManholeAttackBehavior), typeof(TwitchMoveToUpperPipeBehavior),
                typeof(TwitchRatTaTatTatBehavior), typeof(TwitchVenomCaskBehavior), typeof(TwitchCollisionBehavior), typeof(TwitchAnimationController),
                typeof(TwitchBlinkAndDestroyBehavior), typeof(TwitchBossManager) }).ToArray()),
            (Enums.BossType.VelKoz, "velkoz", new[] { "body" }, Grabbable.Concat(new[] { typeof(VelKozTossedBodyMovementBehavior), typeof(VelKozPunchedBodyMovementBehavior),
                typeof(VelKozMoveTowardsPlayerBehavior), typeof(VelKozSummonPorosBehavior), typeof(FollowPlayerBehavior), typeof(VelKozPlasmaFissionBehavior),
                typeof(VelKozChargePlasmaFissionBehavior), typeof(VelKozFirePlasmaFissionBehavior), typeof(VelKozVoidRiftBehavior), typeof(VelKozLifeformDisintegrationRayBehavior),
                typeof(VelKozCollisionBehavior), typeof(VelKozEntranceBehavior), typeof(VelKozAnimationController), typeof(VelKozBlinkAndDestroyBehavior), typeof(VelKozBossManager) }).ToArray()),
            (Enums.BossType.Annie, "annie", new[] { "body", "head", "back arm", "front arm", "front arm/disintegrate charge", "molten shield" }, Grabbable.Concat(new[] {
                typeof(AnnieTossedBodyMovementBehavior), typeof(AnniePunchedBodyMovementBehavior), typeof(AnnieMoveTowardsPlayerBehavior), typeof(AnnieSummonPorosBehavior),
                typeof(FollowPlayerBehavior), typeof(MoveToPositionRelativeToTargetBehavior), typeof(AnnieChargeBehavior), typeof(AnnieChargingBehavior),
                typeof(AnnieChargeDisintegrateBehavior), typeof(AnnieFireDisintegrateBehavior), typeof(AnnieDisintegrateBehavior), typeof(AnnieTibbersBehavior),
                typeof(AnnieMoltenShieldBehavior), typeof(AnnieMoltenShieldChargeBehavior), typeof(AnnieScreenHopBehavior), typeof(AnnieIncinerateBehavior),
                typeof(AnnieCollisionBehavior), typeof(AnnieEntranceBehavior), typeof(AnnieAnimationController), typeof(AnnieBlinkAndDestroyBehavior), typeof(AnnieBossManager) }).ToArray()),
            (Enums.BossType.Katarina, "katarina", new[] { "body" }, Grabbable.Concat(new[] { typeof(KatarinaTossedBodyMovementBehavior), typeof(KatarinaPunchedBodyMovementBehavior),
                typeof(KatarinaMoveTowardsPlayerBehavior), typeof(KatarinaSummonPorosBehavior), typeof(MoveToPositionRelativeToTargetBehavior), typeof(KatarinaDaggerTossBehavior),
                typeof(KatarinaDeathLotusBehavior), typeof(KatarinaShunpoBehavior), typeof(KatarinaCollisionBehavior), typeof(KatarinaEntranceBehavior), typeof(KatarinaAnimationController),
                typeof(KatarinaBlinkAndDestroyBehavior), typeof(KatarinaBossManager) }).ToArray()),
        };

        /// <summary>Two phases, each summoning poros twice (Lissandra's phases also need an attack to cycle through: she
        /// circles the player), then the attacks: Lulu's whimsy, Lissandra's ice shot, Twitch's venom cask, Vel'Koz's void
        /// rift, Katarina's dagger toss and death lotus; the health allows two hits.</summary>
        static void Phases(GameObject prefab)
        {
            // The attack manager is found through its base class. Every prefab passed here must
            // have one, or the next line throws.
            BossAttackManager manager = prefab.GetComponent<BossAttackManager>();
            manager.maxHealth = 2;
            // Reflection finds phases on the concrete manager type, and the phase and action types
            // are both taken from that field. No boss-specific type is named here, yet each array
            // and enum value is built with the boss's own runtime types.
            var phasesField = manager.GetType().GetField("phases");
            Type phaseType = phasesField.FieldType.GetElementType();
            var actionsField = phaseType.GetField("actions");
            var phases = Array.CreateInstance(phaseType, 2);
            // Both phases get the same action list, built afresh on each pass.
            for (int i = 0; i < 2; i++)
            {
                // Lissandra cycles SummonPoros then MoveAroundBlitz. Gangplank, on the next line,
                // gets SummonPoros then CannonBarrage. Every other boss gets SummonPoros twice.
                string[] names = manager is LissandraBossManager ? new[] { "SummonPoros", "MoveAroundBlitz" } : new[] { "SummonPoros", "SummonPoros" };
                // Gangplank's phases end with his cannon barrage: two cannonballs dropping from one unit up.
                names = manager is GangplankBossManager ? new[] { "SummonPoros", "CannonBarrage" } : names;
                // Attacks are appended after the two base actions. Katarina's "Daggers DeathLotus"
                // splits into two, giving SummonPoros, SummonPoros, Daggers, DeathLotus. Bosses
                // not named get "", which RemoveEmptyEntries turns into no extra actions.
                string attacks = manager is LuluBossManager ? "Whimsy" : manager is LissandraBossManager ? "ShootIceShot" : manager is TwitchBossManager ? "VenomCask"
                    : manager is VelKozBossManager ? "VoidRift" : manager is KatarinaBossManager ? "Daggers DeathLotus" : "";
                names = names.Concat(attacks.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
                var actions = Array.CreateInstance(actionsField.FieldType.GetElementType(), names.Length);
                for (int a = 0; a < names.Length; a++)
                {
                    // Enum.Parse looks each name up in that boss's action enum and throws if the
                    // enum has no member of that name.
                    actions.SetValue(Enum.Parse(actions.GetType().GetElementType(), names[a]), a);
                }
                var phase = Activator.CreateInstance(phaseType);
                actionsField.SetValue(phase, actions);
                phases.SetValue(phase, i);
            }
            phasesField.SetValue(manager, phases);
            // Only Gangplank's prefab has a cannon barrage. For every other boss GetComponent
            // finds none and this block is skipped.
            var barrage = prefab.GetComponent<GangplankCannonBarrageBehavior>();
            if (barrage != null)
            {
                barrage.numCannonballs = 2;
                barrage.dropHeight = 1f;
                barrage.fallSpeed = 4f;
            }
            // Both fields exist only on some managers and are looked up by name. Where present,
            // the ice shots get zero speed modifiers in both phases, and numPorosToGrabPerPhase is
            // 1 in each phase.
            var grabRange = manager.GetType().GetField("numPorosToGrabPerPhase");
            manager.GetType().GetField("iceShotSpeedModifiers")?.SetValue(manager, new[] { 0f, 0f });
            if (grabRange != null)
            {
                grabRange.SetValue(manager, new[] { 1, 1 });
            }
        }

        /// <summary>The "you have slain" banner of the defeat effect.</summary>
        static void SlainBanner()
        {
            // Registered as the youHaveSlain prefab: two portraits and a text whose fade starts
            // off.
            var banner = new GameObject("youHaveSlain");
            banner.AddComponent<TweenScale>();
            Child(banner.transform, "champion portrait").AddComponent<UISprite>();
            Child(banner.transform, "boss portrait").AddComponent<UISprite>();
            var text = Child(banner.transform, "text");
            text.AddComponent<UILabel>();
            text.AddComponent<FadeInOrOutTextBehavior>().enabled = false;
            StandIn.RegisterPrefab("youHaveSlain", StandIn.Prefab(banner));
        }

        /// <summary>
        /// Creates an object and registers it as a prefab under the same name. Callers keep adding
        /// components to the returned object.
        /// </summary>
        static GameObject Empty(string name)
        {
            var go = new GameObject(name);
            StandIn.RegisterPrefab(name, StandIn.Prefab(go));
            return go;
        }

        /// <summary>A boss's missile: its box meets the player's projectile hit box as it flies.</summary>
        static GameObject Missile(string name, tk2dSpriteAnimation library, params Type[] collision)
        {
            // The missile is built through Empty, so it is registered under name. Any collision
            // types passed in are added and left enabled.
            var missile = Empty(name);
            missile.AddComponent<BoxCollider>().isTrigger = true;
            // Deep enough to meet the player however far in front of him it is drawn.
            missile.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 4f);
            missile.AddComponent<tk2dSpriteAnimator>().Library = library;
            // Every missile flies at speed 2.
            missile.AddComponent<MissileMovementBehavior>().speed = 2f;
            foreach (Type t in collision)
            {
                missile.AddComponent(t);
            }
            return missile;
        }

        /// <summary>The unspawn at the end of a clip, off until the game plays it.</summary>
        static void Unspawn(GameObject go)
        {
            // The object unspawns after its "explosion" clip. The behaviour stays off until the
            // game enables it.
            var unspawn = go.AddComponent<UnspawnAfterAnimationCompleteBehavior>();
            unspawn.clip = "explosion";
            unspawn.enabled = false;
        }

        /// <summary>The events the player's hits raise.</summary>
        class Hits : IEventListener
        {
            /// <summary>
            /// Collects event type names in arrival order. The test clears the list per boss and
            /// only checks membership, so repeats don't matter.
            /// </summary>
            public List<string> names = new List<string>();
            /// <summary>
            /// HandleEvent accepts every event. The three hit events are registered with OnHit as
            /// their handler instead.
            /// </summary>
            public bool HandleEvent(IEvent evt) { return true; }
            public bool OnHit(IEvent e) { names.Add(e.GetType().Name); return true; }
        }

        /// <summary>Baron Nashor, made at the start of the run and waiting behind the player; one poro summon per phase, the
        /// health allows two big hits of two small hits each. His small head bursts when he is beaten; a minion is the puncher's
        /// missile.</summary>
        static void Baron(tk2dSpriteAnimation library)
        {
            // Baron is built through Boss like the story bosses, with his own entrance, acid,
            // summoning, eating and explosion components. "small head" and "head/acid charge" are
            // nested sprite parts; the acid charge sits under head.
            var baron = Boss("baronNasher", library, new[] { "body", "head", "small head", "legs", "butt", "head/acid charge" }, Grabbable.Concat(new[] {
                typeof(MoveToPositionRelativeToTargetBehavior), typeof(BaronNasherEntranceBehavior), typeof(FollowPlayerBehavior), typeof(BaronNasherPrepAcidBehavior),
                typeof(BaronNasherFireAcidBehavior), typeof(BaronNasherAcidBehavior), typeof(BaronNasherSummonPorosBehavior), typeof(BaronNasherSummonBossBehavior),
                typeof(BaronNasherEatPlayerBehavior), typeof(BaronNasherExplosionSequenceBehavior), typeof(BaronNasherAnimationController), typeof(BaronNasherBossManager) }).ToArray());
            // Phases gives him the same two-phase list and 2 health as the others.
            Phases(baron);
            // Boss set isBoss on his MoveToLaneBehavior; it is turned back off here.
            baron.GetComponent<MoveToLaneBehavior>().isBoss = false;
            // His animation controller is not on Boss's enabled list, so it is switched on by
            // hand.
            baron.GetComponent<BaronNasherAnimationController>().enabled = true;
            // With 2 health and two small hits per big hit, the final fight takes four minions in
            // all.
            baron.GetComponent<BaronNasherBossManager>().numSmallHitsForBigHit = 2;
            baron.GetComponent<BaronNasherExplosionSequenceBehavior>().numExplosionBits = 3;
            // The small-head explosion is registered through Empty, follows a target and unspawns
            // after its explosion clip once enabled. This is the same setup as the Unspawn helper,
            // written inline.
            var explosion = Empty("baronNasherSmallHeadExplosion");
            explosion.AddComponent<FollowTargetScript>();
            explosion.AddComponent<tk2dSpriteAnimator>().Library = library;
            var unspawn = explosion.AddComponent<UnspawnAfterAnimationCompleteBehavior>();
            unspawn.clip = "explosion";
            unspawn.enabled = false;
            // The minion prefab is tagged nashorMinion. Its punched flight is set to speed 4 with
            // a half-second bounce on a flat curve, and starts off; the test enables it after each
            // spawn.
            var minion = Empty("minion");
            minion.tag = "nashorMinion";
            minion.AddComponent<PunchedMinionMovementBehavior>().enabled = false;
            minion.GetComponent<PunchedMinionMovementBehavior>().speed = 4f;
            minion.GetComponent<PunchedMinionMovementBehavior>().bounceDuration = 0.5f;
            minion.GetComponent<PunchedMinionMovementBehavior>().bounceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        }

        /// <summary>A hit box of Singed's poison trail that no trail particle lies across keeps its place and height.</summary>
        [Fact]
        public void APoisonTrailHitBoxWithNoParticleAcrossItKeepsItsHeight()
        {
            // Clears StandIn before this test builds its own small scene.
            StandIn.Reset();
            BoxCollider box = null;
            StandIn.Build(() =>
            {
                new GameObject("_UniversalManagers").AddComponent<SoftPauseScript>();
                // The one particle is emitted at x = 5. The hit box sits at x = 0 and is only 0.2
                // wide, so no particle lies across it.
                var trail = new GameObject("poison trail").AddComponent<ParticleSystem>();
                trail.transform.position = new Vector3(5, 0, 0);
                trail.Emit(1);
                var hitBox = new GameObject("singedPoisonTrailHitBox");
                hitBox.transform.position = new Vector3(0, 0.25f, 0);
                box = hitBox.AddComponent<BoxCollider>();
                box.size = new Vector3(0.2f, 0.1f, 1);
                // The expansion checks every 0.1 s, and its original y size of 0.1 matches the
                // box. A box left at that size shows that no expansion was applied.
                var expansion = hitBox.AddComponent<SingedPoisonTrailHitBoxExpansionBehavior>();
                expansion.originalYSize = 0.1f;
                expansion.hitBoxHeightPercentage = 0.8f;
                expansion.timeBetweenChecks = 0.1f;
                expansion.trail = trail;
            });
            StandIn.Run(10);
            // After StandIn.Run(10), both the height (y = 0.25) and the box size (y = 0.1) must
            // still be as set.
            Assert.Equal(0.25f, box.transform.position.y);
            Assert.Equal(0.1f, box.size.y);
        }

        /// <summary>
        /// One long run covers every boss in Bosses order, then Baron, then the victory popups. The
        /// first failing assertion ends it, so the bosses after that one are never fought.
        /// </summary>
        [Fact]
        public void EveryBossIsSummonedFoughtAndDefeatedInTurn()
        {
            tk2dSpriteAnimation library = null;
            // Everything built in this callback forms the scene that SetupHost starts. GameScreen
            // comes last.
            SetupHost.Start(4, () =>
            {
                Constants constants = Scenes.universalManagersPrefab.GetComponent<Constants>();
                // Every int constant whose name ends in _GOLD is set to 1000 on the universal
                // managers prefab's Constants. This fixes the 1000 term in every payout check
                // below.
                foreach (var f in typeof(Constants).GetFields().Where(f => f.Name.EndsWith("_GOLD") && f.FieldType == typeof(int)))
                {
                    f.SetValue(constants, 1000);
                }
                // The shared library lives on a "clips" object passed through StandIn.Prefab. The
                // bosses, Player, missiles and effects all animate from it.
                library = Library(StandIn.Prefab(new GameObject("clips")));
                // Each of these names gets an empty registered prefab, with no components.
                foreach (string name in new[] { "gameScreenBackground", "bossTitleCardNGUI", "bossTitleCardNGUI-zh_CN", "levelTitleCard", "acid", "baronNasherExplosionBit", "primordialBurst", "coinTrail",
                    "lifeformDisintegrationRay", "plasmaFission", "plasmaFissionReticle", "plasmaFissionVertical",
                    "twitchManhole", "twitchManholeLid", "twitchShot", "venomCaskGoop", "deadlyVenomEffect", "parrley", "missile", "iceClawNew", "iceClawWarning", "disintegrateShot", "warning" })
                {
                    Empty(name);
                }
                // "tap to escape" is a scene object, not a registered prefab. Its sprite child
                // animates from the shared library.
                var tap = new GameObject("tap to escape");
                var tapSprite = Child(tap.transform, "sprite");
                tapSprite.AddComponent<MeshRenderer>();
                tapSprite.AddComponent<tk2dSpriteAnimator>().Library = library;
                // The player, the slain banner and Baron are built before the ten story bosses, so
                // Baron's prefab exists from the start.
                Player(library);
                SlainBanner();
                Baron(library);
                // Each entry becomes a prefab through Boss and is then given its phases. Item2 is
                // the pool name, Item3 the sprite parts, Item4 the component types.
                foreach (var spec in Bosses)
                {
                    Phases(Boss(spec.Item2, library, spec.Item3, spec.Item4));
                }
                // The poro is a prefab with a flung movement and a box collider.
                Empty("poro").AddComponent<PoroFlungMovementBehavior>().gameObject.AddComponent<BoxCollider>();
                // Twitch's venom cask, held in his front arm, then thrown to land in a puddle.
                var cask = Empty("venomCask");
                Child(cask.transform, "shadow").AddComponent<MeshRenderer>();
                Child(cask.transform, "glow").AddComponent<MeshRenderer>();
                cask.AddComponent<tk2dSpriteAnimator>().Library = library;
                // The cask runs along the track with a shadow. Its toss lasts 0.5 s on a flat air
                // curve, and it unspawns after its explosion clip.
                cask.AddComponent<RunAlongTrackBehavior>();
                cask.AddComponent<ShadowBehavior>();
                cask.AddComponent<VenomCaskTossedMovementBehavior>().airTime = 0.5f;
                cask.GetComponent<VenomCaskTossedMovementBehavior>().airCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
                Unspawn(cask);
                // The bosses' missiles, each with what it does to the player it meets.
                Missile("katarinaDagger", library);
                Missile("whimsyShot", library, typeof(WhimsyShotCollisionBehavior));
                Missile("luluStunProjectile", library, typeof(LuluStunProjectileCollisionBehavior));
                Missile("iceShot", library, typeof(IceShotCollisionBehavior));
                Unspawn(Missile("deathLotusDagger", library, typeof(DeathLotusDaggerCollisionBehavior)));
                // Both of these follow a target. The particles destroy themselves after a delay
                // once enabled, and the transformation effect unspawns after its clip.
                var iceShotParticles = Empty("iceShotParticles");
                iceShotParticles.AddComponent<FollowTargetScript>();
                iceShotParticles.AddComponent<ParticleSystem>();
                iceShotParticles.AddComponent<DestroyAfterDelayBehavior>().enabled = false;
                var whimsyEffect = Empty("whimsyShotTransformationEffect");
                whimsyEffect.AddComponent<FollowTargetScript>();
                whimsyEffect.AddComponent<tk2dSpriteAnimator>().Library = library;
                Unspawn(whimsyEffect);
                // Vel'Koz's void rift: its "hit" part plays its clip over the player's lane.
                var rift = Empty("voidRift");
                rift.AddComponent<tk2dSpriteAnimator>().Library = library;
                Unspawn(rift);
                var riftHit = Child(rift.transform, "hit");
                riftHit.AddComponent<MeshRenderer>();
                riftHit.AddComponent<tk2dSpriteAnimator>().Library = library;
                // The hit part's default clip is set through tk2dSpriteAnimator's non-public
                // defaultClipId to void_rift_hit's index in the shared library. Because OnceClips
                // come first, that index is its position in OnceClips.
                typeof(tk2dSpriteAnimator).GetField("defaultClipId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(riftHit.GetComponent<tk2dSpriteAnimator>(), Array.FindIndex(library.clips, c => c.name == "void_rift_hit"));
                // The hit part's trigger box, carrying VoidRiftCollisionBehavior, is what meets
                // the player.
                riftHit.AddComponent<BoxCollider>().isTrigger = true;
                riftHit.AddComponent<VoidRiftCollisionBehavior>();
                // Gangplank's cannon barrage: a marker, the cannonball, the hole it leaves, and an explosion and a fish that play out.
                Empty("cannonballMarker");
                Empty("cannonball");
                Empty("hole");
                // The explosion and the fish each unspawn after their explosion clip, switched off
                // until played.
                foreach (string name in new[] { "cannonballExplosion", "cannonballFish" })
                {
                    var effect = Empty(name);
                    effect.AddComponent<tk2dSpriteAnimator>().Library = library;
                    effect.AddComponent<UnspawnAfterAnimationCompleteBehavior>().clip = "explosion";
                    effect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
                }
                // The petal hit box is a registered prefab that follows a target.
                Empty("luluPetalHitBox").AddComponent<FollowTargetScript>();
                // Lulu's pet, grabbed and punched back into her.
                var pix = Boss("pix", library, new[] { "body" }, new[] { typeof(PixTossedBodyMovementBehavior), typeof(PixPunchedBodyMovementBehavior),
                    typeof(TossedMinionMovementBehavior), typeof(PunchedMinionMovementBehavior),
                    typeof(MoveToObjectAndAttachAsChildBehavior), typeof(RunAlongTrackBehavior), typeof(RotateAroundTargetBehavior), typeof(PixCollisionBehavior),
                    typeof(PixAnimationController) });
                // Pix is never passed to Phases. In Lulu's fight the test grabs it through its
                // BossCollisionBehavior, and both of its punched movements fly at speed 4.
                pix.GetComponent<PixPunchedBodyMovementBehavior>().speed = pix.GetComponent<PunchedMinionMovementBehavior>().speed = 4f;
                // Annie's bear.
                Boss("tibbers", library, new[] { "body" }, new[] { typeof(MoveToPositionRelativeToTargetBehavior), typeof(TibbersGrowingMovementBehavior),
                    typeof(TibbersTossedBodyMovementBehavior), typeof(TibbersPunchedBodyMovementBehavior), typeof(TibbersChargeAttackBehavior), typeof(TibbersBehavior),
                    typeof(TibbersCollisionBehavior), typeof(TibbersAnimationController) });
                // GameScreen runs last, after every prefab is registered.
                GameScreen();
            });
            // After setup, the game manager and the player must both exist.
            Assert.NotNull(GameManager.instance);
            Assert.NotNull(ChampionManager.instance.player);

            BossManager bosses = BossManager.instance;
            // The poro hit box is a trigger parked 100 units up, out of everything's reach. It is
            // moved onto a target only for the two steps of a punch.
            var hitBox = new GameObject("poro hit box").AddComponent<BoxCollider>();
            hitBox.isTrigger = true;
            hitBox.transform.position = new Vector3(0, 100, 0);
            GrabCollisionBehavior grab = ChampionManager.instance.playerTransform.Find("grab").GetComponent<GrabCollisionBehavior>();
            // The controller instance is the Champion component built in Player, so the cast
            // succeeds.
            var champion = (Champion)PlayerAnimationController.instance;
            int kills = 0;
            var hits = new Hits();
            WhimsyTransformBehavior playerWhimsy = ChampionManager.instance.player.GetComponent<WhimsyTransformBehavior>();
            // Only these three event names are routed to Hits.
            foreach (string hit in new[] { "HitByBossAttackEvent", "PlayerStunnedEvent", "PlayerFrozenEvent" })
            {
                EventManager.instance.AddListener(hits, hit, new DelegateEventHandler(hits.OnHit));
            }
            // Bosses is iterated in array order, which must match the order in which BossManager
            // advances nextBoss.
            foreach (Enums.BossType boss in Bosses.Select(spec => spec.Item1))
            {
                hits.names.Clear();
                // whimsy records whether the whimsy transformation was on at any sampled step of
                // this boss's fight.
                bool whimsy = false;
                Assert.Equal(boss, bosses.nextBoss);
                // Gold is read before the summon, so this boss's payout can be measured as a
                // difference.
                int gold = CurrencyManager.instance.currentGold;
                bosses.SummonBoss(LaneManager.instance.spawns[3]);
                // Waits up to 60 steps for the summoned boss object to appear.
                Assert.True(StandIn.RunUntil(() => bosses.currentBossObject != null, 60));
                // boss + 1 is the next BossType value, so BossType must list the bosses in this
                // array's order, one after another.
                Assert.Equal(boss + 1, bosses.nextBoss);
                if (boss == Enums.BossType.Jinx)
                {
                    // Her entrance holds the player in lane 3: his presses don't move him meanwhile.
                    Assert.Equal(3, ControlsManager.forcedLane);
                    Assert.False(ControlsManager.PlayerCanMove());
                }

                // The title card starts the fight; the phase's poro summon (and attack) hands back to the manager, which cycles.
                BossAttackManager manager = bosses.currentManager;
                // Waits up to 1200 steps for the first completed cycle. The whimsy flag is sampled
                // on every step, so a brief transformation is still caught.
                Assert.True(StandIn.RunUntil(() => { whimsy |= playerWhimsy.enabled; return manager.numCyclesInPhase > 0; }, 1200));
                // The boss comes within reach as poros are caught (Twitch once he is out of his manhole; Katarina hops
                // instead once she has tossed her dagger).
                Assert.True(boss == Enums.BossType.Twitch || boss == Enums.BossType.Katarina || ((Behaviour)bosses.currentBossObject.GetComponent(typeof(BossManager).Assembly.GetType(boss + "MoveTowardsPlayerBehavior"))).enabled);
                if (boss == Enums.BossType.Gangplank)
                {
                    // His cannon barrage has blown a hole in one of the lanes.
                    Assert.Contains(LaneManager.instance.lanes, lane => lane.transform.position.y == GameObject.Find("hole(Clone)").transform.position.y);
                }
                // The attacks that reach the player affect him, each a hit: Lulu's whimsy shot turns him and her stun
                // projectile stuns him, Lissandra's ice shot freezes him, Vel'Koz's void rift and Katarina's death-lotus
                // daggers stun him.
                if (Attackers.Contains(boss))
                {
                    Assert.Contains("HitByBossAttackEvent", hits.names);
                    Assert.Contains(boss == Enums.BossType.Lissandra ? "PlayerFrozenEvent" : "PlayerStunnedEvent", hits.names);
                    // Lulu's fight alone must have turned on the whimsy transformation; no other
                    // attacker's may.
                    Assert.Equal(boss == Enums.BossType.Lulu, whimsy);
                }
                if (boss == Enums.BossType.Katarina)
                {
                    // Her tossed dagger flies from her toward the player, on her left.
                    float katarinaX = bosses.currentBossObject.transform.position.x;
                    // The player must be left of Katarina, and the dagger must be more than 0.5
                    // left of her.
                    Assert.True(ChampionManager.instance.playerTransform.position.x < katarinaX);
                    Assert.True(GameObject.Find("katarinaDagger(Clone)").transform.position.x < katarinaX - 0.5f);
                }

                // The boss object is kept in a local, because currentBossObject changes once the
                // boss is defeated.
                GameObject bossObject = bosses.currentBossObject;
                // With maxHealth 2, the loop runs for health 1 and then 0. Each pass is one full
                // grab and punch that should lower currentHealth to that value.
                for (int health = manager.maxHealth - 1; health >= 0; health--)
                {
                    // The grab reaches the boss (for Lulu, her pet Pix), pulls it in and flings it at the player, who
                    // uppercuts it; a punched Pix flies back into Lulu.
                    GameObject target = boss == Enums.BossType.Lulu ? GameObject.Find("pix(Clone)") : bossObject;
                    Assert.NotNull(target);
                    // Init runs before every CheckCollision, so each hit starts from a fresh grab.
                    // The boss must be marked as being hit straight away.
                    grab.Init();
                    grab.CheckCollision(target);
                    Assert.True(bosses.bossIsBeingHit);
                    // Squeeze and then pull are called directly on the target's collision
                    // behaviour, in that order.
                    target.GetComponent<BossCollisionBehavior>().SqueezeSelf();
                    target.GetComponent<BossCollisionBehavior>().PullSelf();
                    // Moving the poro hit box onto the target for two steps and then back out
                    // gives one brief overlap. After it, the champion must be punching.
                    hitBox.transform.position = target.transform.position;
                    StandIn.Run(2);
                    hitBox.transform.position = new Vector3(0, 100, 0);
                    Assert.True(champion.isPunching);
                    // Waits up to 600 steps for the health to drop to this pass's value.
                    Assert.True(StandIn.RunUntil(() => manager.currentHealth == health, 600));
                    if (health > 0)
                    {
                        // Back in its lane, the boss takes up the next phase.
                        Assert.True(StandIn.RunUntil(() => !manager.isBeingHit, 600));
                        // After the first hit (health 1), the phase must be 2 − 1 + 1 = 2.
                        Assert.Equal(manager.maxHealth - health + 1, manager.currentPhase);
                    }
                }
                // The defeat counts the kill and the victory (which opens the next area on the map)
                // and pays the boss's gold, the streak bonus and the first-defeat bonus (3000 for Singed, 1000 more for each after).
                Assert.Equal(++kills, bosses.numBossesDefeatedThisGame);
                // Each boss's victory statistic must be exactly 1, one win in this run.
                Assert.Equal(1, StatisticsManager.GetStatistic("num" + boss + "VictoriesAsBlitz"));
                Assert.True(StandIn.RunUntil(() => CurrencyManager.instance.currentGold > gold, 1200));
                // Worked through: Singed, with kills 1, pays 1000 + streak(1) + 3000. Jinx pays
                // 1000 + streak(2) + 3000 + 1000. Katarina pays 1000 + streak(10) + 3000 + 9000.
                // The streak term comes from BossManager's own calculation.
                Assert.Equal(1000 + bosses.CalculateStreakBonusForBossesDefeated(kills) + 3000 + 1000 * (kills - 1),
                    CurrencyManager.instance.currentGold - gold);
                // Once the payout is made, no boss is current.
                Assert.Equal(Enums.BossType.None, bosses.currentBoss);
            }
            // After Katarina, the tenth entry, nextBoss must be Baron Nashor.
            Assert.Equal(Enums.BossType.BaronNashor, bosses.nextBoss);

            // Baron Nashor, waiting since the start of the run, comes up from behind and runs his phase.
            ((Behaviour)LaneManager.instance.lanes[3].AddComponent<BaronNasherSpawn>()).enabled = false;
            // SendMessage runs the lane's SpawnManager Awake again, now with the Baron spawner on
            // its object.
            LaneManager.instance.spawns[3].SendMessage("Awake");
            int baronGold = CurrencyManager.instance.currentGold;
            // The player's lane speed, with which he is steered into the middle lane to be eaten.
            Constants.instance.BASE_MOVEMENT_SPEED = 3f;
            bosses.SummonBoss(LaneManager.instance.spawns[3]);
            BaronNasherBossManager baron = BaronNasherBossManager.instance;
            // Waits up to 300 steps for the entrance behaviour on GameManager's baronNashor to
            // switch off.
            Assert.True(StandIn.RunUntil(() => !GameManager.instance.baronNashor.GetComponent<BaronNasherEntranceBehavior>().enabled, 300));
            // The current attack manager must be the BaronNasherBossManager singleton itself.
            Assert.Same(baron, bosses.currentManager);
            Assert.True(StandIn.RunUntil(() => baron.numCyclesInPhase > 0, 240));
            // The ground he froze thaws under each hit. (The chunk, ahead of the camera, is the one the next area's
            // transition goes to after the victory.)
            var chunk = new GameObject("chunk");
            chunk.transform.position = new Vector3(10, 0, 0);
            Child(Child(chunk.transform, "background").transform, "ice").AddComponent<MeshRenderer>().gameObject.AddComponent<tk2dSpriteAnimator>().Library = library;
            BackgroundManager.instance.backgroundChunks = new[] { chunk.AddComponent<SetBackgroundChunkBehavior>() };
            // Uppercut minions fly into him: two small hits make a big one.
            for (int health = baron.maxHealth - 1; health >= 0; health--)
            {
                for (int small = 0; small < 2; small++)
                {
                    // Each minion is spawned from the "minion" pool at the player's position and
                    // launched by enabling its punched movement. The wait ends once
                    // hasStartedBounce turns true, within 300 steps.
                    GameObject minion = PrefabManager.instance.ObjectPool("minion").Spawn(ChampionManager.instance.playerTransform.position);
                    minion.GetComponent<PunchedMinionMovementBehavior>().enabled = true;
                    Assert.True(StandIn.RunUntil(() => minion.GetComponent<PunchedMinionMovementBehavior>().hasStartedBounce, 300));
                }
                // After two minions, Baron's health must equal this pass's value, and the player's
                // ground must not be frozen.
                Assert.Equal(health, baron.currentHealth);
                Assert.False(ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().groundIsFrozen);
                if (health > 0)
                {
                    Assert.True(StandIn.RunUntil(() => !baron.isBeingHit, 600));
                    // After the first big hit (health 1), Baron's phase must be 2 − 1 + 1 = 2.
                    Assert.Equal(baron.maxHealth - health + 1, baron.currentPhase);
                }
            }
            // Beaten, his small head bursts and he eats the player, who punches his way out of the belly.
            BreakOutOfNasherBehavior breakOut = ChampionManager.instance.player.GetComponent<BreakOutOfNasherBehavior>();
            // After the last big hit, waits up to 1200 steps for the player's break-out behaviour
            // to switch on.
            Assert.True(StandIn.RunUntil(() => breakOut.enabled, 1200));
            var explosionSequence = GameManager.instance.baronNashor.GetComponent<BaronNasherExplosionSequenceBehavior>();
            // Each tap is one step with a Began touch, then one step with no touches, so
            // consecutive taps register as separate presses.
            for (int taps = 0; taps < breakOut.numTapsToFree; taps++)
            {
                StandIn.SetTouches(new Touch { phase = TouchPhase.Began });
                StandIn.Step();
                StandIn.SetTouches();
                StandIn.Step();
            }
            // Once the taps are in, Baron's explosion sequence must be running.
            Assert.True(explosionSequence.enabled);
            // He bursts, pays his gold and the player runs on to victory.
            var victoryRun = ChampionManager.instance.player.GetComponent<PlayerVictoryMovementBehavior>();
            Assert.True(StandIn.RunUntil(() => victoryRun.enabled, 600));
            Assert.Equal(++kills, bosses.numBossesDefeatedThisGame);
            // Here kills is 11, so Baron pays 1000 + streak(11) + 15000 over the gold read before
            // his summon.
            Assert.Equal(1000 + bosses.CalculateStreakBonusForBossesDefeated(kills) + 15000, CurrencyManager.instance.currentGold - baronGold);
            Assert.Equal(Enums.BossType.None, bosses.currentBoss);

            // J13: the victory counts a game beaten as the champion, which
            // unlocks Thresh, and hands on through the outro comic, which closes on the champion, to the results of the end of the game.
            Assert.False(ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.Thresh));
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.Victory, 1200));
            // The victory popup must be up, and its border sprite switched on.
            Assert.True(GameObject.Find("victory border").GetComponent<UISprite>().enabled);
            Assert.Equal(1, StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey));
            // Exactly one CompleteStoryModeAsCharacterAchievement must be completed.
            Assert.Single(AchievementsManager.achievements, a => a is CompleteStoryModeAsCharacterAchievement && a.completed);
            Assert.True(ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.Thresh));
            // The two popups are read before waiting, so the activeSelf checks below use these
            // same objects.
            GameObject outro = PopupCollection.instance.outroComicPopup, results = PopupCollection.instance.gameOverPopup;
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.OutroComic, 600));
            // The outro comic's panel must show comic-end-blitz when the outro comic popup opens.
            Assert.Equal("comic-end-blitz", outro.transform.Find("panel").GetComponent<UISprite>().spriteName);
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.GameOver, 600));
            // At the results, the results popup is active, the outro is closed and the play again
            // button is hidden.
            Assert.True(results.activeSelf);
            Assert.False(outro.activeSelf);
            Assert.False(results.transform.Find("results panel/buttons/play again button").gameObject.activeSelf);
        }
    }
}
