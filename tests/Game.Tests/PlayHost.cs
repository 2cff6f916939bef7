using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The game screen reached from another screen and played by hand: SetupHost's game screen with
    /// lanes, the intro that hands over the controls, the press areas, and a player prefab for each
    /// champion (placeholder clips). Left out: the background art and the lanes' spawners (the lanes
    /// spawn nothing), and the level title card's art (its delay outlasts the tests' frames).
    /// </summary>
    public static class PlayHost
    {
        public static GameObject upper, lower;

        /// <summary>A sprite part: mesh, sprite and an animator on the given clips.</summary>
        private static GameObject Part(Transform parent, string name, tk2dSpriteAnimation clips)
        {
            GameObject part = SetupHost.Child(parent, name);
            part.AddComponent<MeshRenderer>();
            part.AddComponent<tk2dSprite>();
            part.AddComponent<tk2dSpriteAnimator>().Library = clips;
            return part;
        }

        /// <summary>
        /// A champion's player prefab, named as ChampionManager pools it: the behaviours its controller
        /// and the controls find, the sprite parts, and its grab: a hand on a chain (Thresh's drawn front
        /// and back, Nautilus's anchor caught by two hit boxes), or Urf's spatula flip box.
        /// </summary>
        private static GameObject Champion<T>(string name) where T : ChampionAnimationController
        {
            GameObject player = new GameObject(name);
            tk2dSpriteAnimation clips = player.AddComponent<tk2dSpriteAnimation>();
            var list = new List<tk2dSpriteAnimationClip>();
            foreach (string clip in new[] { "run_head", "run_body", "run_left_arm", "run_right_arm", "run_legs", "head_expression_miss", "grab_right_arm", "flip_right_arm" })
            {
                list.Add(new tk2dSpriteAnimationClip { name = clip, fps = 20f, frames = new tk2dSpriteAnimationFrame[4],
                    wrapMode = clip.StartsWith("run") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once });
            }
            clips.clips = list.ToArray();

            BoundedMovement bounds = player.AddComponent<BoundedMovement>();
            bounds.DEFAULT_TOP_BOUND = 0.4f;
            bounds.DEFAULT_BOTTOM_BOUND = -0.4f;
            bounds.enabled = false;
            player.AddComponent<PlayerMovementBehavior>().enabled = false;
            player.AddComponent<MoveToLaneBehavior>().currentLane = 3;
            player.AddComponent<FollowTargetScript>();
            foreach (System.Type type in new[] { typeof(StunnedBehavior), typeof(FrozenBehavior), typeof(WhimsyTransformBehavior), typeof(FireBehavior),
                typeof(SlowPlayerBehavior), typeof(FullSlowPlayerBehavior), typeof(MoveToPositionRelativeToTargetBehavior) })
            {
                ((Behaviour)player.AddComponent(type)).enabled = false;
            }
            player.AddComponent<T>().timeToCloseDoor = 0.5f;

            Transform sprites = SetupHost.Child(player.transform, "sprites").transform;
            foreach (string part in new[] { "head", "body", "left arm", "right arm", "legs" })
            {
                Part(sprites, part, clips);
            }
            Transform door = Part(sprites, "door", clips).transform;
            if (name == "blitzcrank")
            {
                SetupHost.Child<ParticleSystem>(door, "smoke 1");
                SetupHost.Child<ParticleSystem>(door, "smoke 2");
            }
            Part(sprites, "flash", clips).AddComponent<SetInvisibleAfterAnimationCompleteBehavior>().enabled = false;
            SetupHost.Child<MeshRenderer>(player.transform, "shadow");
            SetupHost.Child<ParticleSystem>(player.transform, "slowed smoke");
            Part(player.transform, "slowed effect", clips);
            SetupHost.Child<ParticleSystem>(player.transform, "small ice chunks left");
            SetupHost.Child<ParticleSystem>(player.transform, "small ice chunks right");

            if (name == "urf")
            {
                SetupHost.Child<BoxCollider>(player.transform, "flip hit box").enabled = false;
                return StandIn.Prefab(player);
            }
            SetupHost.Child(sprites.Find("right arm"), "grab position").transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
            GameObject chain = SetupHost.Child(sprites, "chain");
            chain.AddComponent<MeshRenderer>();
            chain.AddComponent<tk2dTiledSprite>();
            chain.AddComponent<GrabChainScaleBehavior>().enabled = false;
            GameObject grab = SetupHost.Child(player.transform, "grab");
            grab.transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
            grab.AddComponent<GrabExpandBehavior>().enabled = false;
            grab.AddComponent<GrabRetractBehavior>().enabled = false;
            GameObject hand = SetupHost.Child(grab.transform, "sprite");
            foreach (GameObject drawn in name == "thresh" ? new[] { SetupHost.Child(hand.transform, "front"), SetupHost.Child(hand.transform, "back") } : new[] { hand })
            {
                drawn.AddComponent<MeshRenderer>().enabled = false;
                drawn.AddComponent<tk2dSprite>();
            }
            if (name == "nautilus")
            {
                SetupHost.Child(hand.transform, "anchor point");
                SetupHost.Child<GrabCollisionBehavior>(grab.transform, "upper hit box");
                SetupHost.Child<GrabCollisionBehavior>(grab.transform, "lower hit box");
            }
            else
            {
                grab.AddComponent<GrabCollisionBehavior>();
            }
            return StandIn.Prefab(player);
        }

        /// <summary>
        /// The scene: SetupHost's game screen, the four champions' prefabs, the camera, lanes 0-5, the
        /// intro and the managers the controls read, and the press areas.
        /// </summary>
        public static void GameScreen()
        {
            SetupHost.GameScreen(false);
            Constants constants = GameObject.Find("_UniversalManagers").GetComponent<Constants>();
            constants.TIME_TO_SHOOT_GRAB = constants.TIME_TO_RETRACT_GRAB = 0.5f;
            constants.BASE_GRAB_LENGTH = 1f;
            constants.BASE_MOVEMENT_SPEED = 1f;
            StandIn.RegisterPrefab("blitzcrank", Champion<BlitzcrankAnimationController>("blitzcrank"));
            StandIn.RegisterPrefab("thresh", Champion<ThreshAnimationController>("thresh"));
            StandIn.RegisterPrefab("nautilus", Champion<NautilusAnimationController>("nautilus"));
            StandIn.RegisterPrefab("urf", Champion<UrfAnimationController>("urf"));
            GameObject card = new GameObject("levelTitleCard");
            SetupHost.Child(card.transform, "text");
            card.AddComponent<LevelTitleCardBehavior>().enabled = false;
            StandIn.RegisterPrefab("levelTitleCard", StandIn.Prefab(card));

            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            CameraManager cameras = camera.AddComponent<CameraManager>();
            cameras.main = camera.AddComponent<Camera>();
            cameras.cameraTarget = GameObject.Find("camera target").transform;
            Part(new GameObject("tap to escape").transform, "sprite", null);

            GameObject managers = GameObject.Find("_GameManagers");
            LaneManager lanes = managers.GetComponent<LaneManager>();
            lanes.lanes = new GameObject[6];
            for (int i = 0; i < lanes.lanes.Length; i++)
            {
                lanes.lanes[i] = SetupHost.Child(lanes.transform, "Lane " + i);
                lanes.lanes[i].transform.position = new Vector3(0f, 0.6f - 0.2f * i, 0f);
            }
            IntroSequenceBehavior intro = managers.AddComponent<IntroSequenceBehavior>();
            intro.titleCardDelay = 100f;
            intro.timeToStartControls = 0.5f;
            intro.enabled = false;
            managers.AddComponent<TimeManager>().enabled = false;
            managers.AddComponent<BossManager>().enabled = false;
            managers.AddComponent<PowerupManager>().enabled = false;
            GameObject arrows = new GameObject("control arrows");
            foreach (string arrow in new[] { "up arrow", "down arrow" })
            {
                SetupHost.Child<UIWidget>(arrows.transform, arrow).gameObject.AddComponent<TweenAlpha>().enabled = false;
            }
            arrows.AddComponent<ControlArrowManager>();

            GameObject controls = new GameObject("controls");
            Transform web = SetupHost.ChildPath(controls.transform, "control scheme pressing hemispheres: left panel/web panels").transform;
            upper = Hemisphere(web, "upper");
            lower = Hemisphere(web, "lower");
            controls.AddComponent<ControlsManager>();
        }

        /// <summary>Holds a press area for the given frames (one frame is a tap).</summary>
        public static void Press(GameObject area, int frames)
        {
            UICamera.Notify(area, "OnPress", true);
            StandIn.Run(frames);
            UICamera.Notify(area, "OnPress", false);
        }

        private static GameObject Hemisphere(Transform web, string side)
        {
            GameObject hemisphere = SetupHost.ChildPath(web, side + " left panel/" + side + " left hemisphere");
            PressingHemisphereClickScript press = hemisphere.AddComponent<PressingHemisphereClickScript>();
            press.maxTapTime = 0.2f;
            press.enabled = false;
            return hemisphere;
        }
    }
}
