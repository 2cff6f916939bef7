using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J2, a story run: the press areas steer and grab the player.</summary>
    public class J2StoryRunTests
    {
        /// <summary>A champion controller that records the grabs the press areas ask for.</summary>
        private class RecordingChampionAnimationController : PlayerAnimationController
        {
            public int grabs;
            public override void PlayGrabAnimation() { grabs++; }
        }

        private static GameObject upper, lower, player;
        private static RecordingChampionAnimationController champion;

        // The few game-screen objects the press areas and ControlsManager's gates read.
        private static void BuildGameScreen()
        {
            StandIn.Reset();
            SoftPauseScript.softPaused = false;
            StandIn.Build(() =>
            {
                GameObject managers = new GameObject("managers");
                managers.AddComponent<SoftPauseScript>();
                Constants constants = managers.AddComponent<Constants>();
                constants.BASE_MOVEMENT_SPEED = 1f;
                constants.GAME_SCREEN_INDEX = 0;
                managers.AddComponent<ScreenManager>();
                // Its own pool manager, so that no earlier test's champion pool spawns a player here.
                managers.AddComponent<PrefabManager>();
                managers.AddComponent<UpgradeManager>();
                managers.AddComponent<TimeManager>().enabled = false;
                GameObject arrows = new GameObject("control arrows");
                foreach (string arrow in new[] { "up arrow", "down arrow" })
                {
                    GameObject arrowObject = new GameObject(arrow);
                    arrowObject.transform.parent = arrows.transform;
                    arrowObject.AddComponent<UIWidget>();
                    arrowObject.AddComponent<TweenAlpha>().enabled = false;
                }
                arrows.AddComponent<ControlArrowManager>();
                managers.AddComponent<TutorialSequenceBehavior>().enabled = false;
                managers.AddComponent<IntroSequenceBehavior>().enabled = false;
                managers.AddComponent<EndGameBehavior>().enabled = false;
                GameManager game = managers.AddComponent<GameManager>();
                game.gameTimeScale = 1f;
                game.enabled = false;
                managers.AddComponent<BossManager>().enabled = false;
                managers.AddComponent<PowerupManager>().enabled = false;

                LaneManager lanes = managers.AddComponent<LaneManager>();
                lanes.enabled = false;
                lanes.lanes = new GameObject[6];
                for (int i = 0; i < lanes.lanes.Length; i++)
                {
                    lanes.lanes[i] = new GameObject("Lane " + i);
                    lanes.lanes[i].transform.position = new Vector3(0f, 0.6f - 0.2f * i, 0f);
                }

                player = new GameObject("blitz");
                player.transform.position = new Vector3(0f, lanes.lanes[3].transform.position.y, 0f);
                new GameObject("grab").transform.parent = player.transform;
                BoundedMovement bounds = player.AddComponent<BoundedMovement>();
                bounds.DEFAULT_TOP_BOUND = lanes.lanes[1].transform.position.y;
                bounds.DEFAULT_BOTTOM_BOUND = lanes.lanes[5].transform.position.y;
                player.AddComponent<PlayerMovementBehavior>();
                player.AddComponent<MoveToLaneBehavior>().currentLane = 3;
                champion = player.AddComponent<RecordingChampionAnimationController>();
                champion.bodyAnimator = player.AddComponent<tk2dSpriteAnimator>();
                tk2dSpriteAnimation library = player.AddComponent<tk2dSpriteAnimation>();
                library.clips = new[] { new tk2dSpriteAnimationClip { name = "run_body", fps = 20f, frames = new tk2dSpriteAnimationFrame[8] } };
                champion.bodyAnimator.Library = library;
                ChampionManager champions = managers.AddComponent<ChampionManager>();
                champions.player = player;
                champions.playerTransform = player.transform;

                GameObject controls = new GameObject("controls");
                Transform web = new GameObject("web panels").transform;
                web.parent = new GameObject("control scheme pressing hemispheres: left panel").transform;
                web.parent.parent = controls.transform;
                upper = Hemisphere(web, "upper");
                lower = Hemisphere(web, "lower");
                controls.AddComponent<ControlsManager>();
            });
            StatisticsManager.InitializeStatistics();
            // The intro is over: grabbing is allowed.
            IntroSequenceBehavior.instance.canGrab = true;
            champion.bodyAnimator.Play("run_body");
        }

        private static GameObject Hemisphere(Transform web, string side)
        {
            GameObject hemisphere = new GameObject(side + " left hemisphere");
            Transform panel = new GameObject(side + " left panel").transform;
            panel.parent = web;
            hemisphere.transform.parent = panel;
            PressingHemisphereClickScript press = hemisphere.AddComponent<PressingHemisphereClickScript>();
            press.maxTapTime = 0.2f;
            press.enabled = false;
            return hemisphere;
        }

        [Fact]
        public void PressAreasMoveThePlayerWhileHeldAndGrabOnATapOnceControlStarts()
        {
            BuildGameScreen();
            float startY = player.transform.position.y;

            // Before the controls start the press areas are off.
            UICamera.Notify(upper, "OnPress", true);
            StandIn.Run(30);
            UICamera.Notify(upper, "OnPress", false);
            Assert.Equal(startY, player.transform.position.y);

            ControlsManager.StartInitialControlSequence();

            UICamera.Notify(upper, "OnPress", true);
            StandIn.Run(30);
            UICamera.Notify(upper, "OnPress", false);
            float upY = player.transform.position.y;
            Assert.True(upY > startY);
            Assert.Equal(0, champion.grabs);

            UICamera.Notify(lower, "OnPress", true);
            StandIn.Run(30);
            UICamera.Notify(lower, "OnPress", false);
            Assert.True(player.transform.position.y < upY);

            // A tap grabs and does not move.
            float beforeTap = player.transform.position.y;
            UICamera.Notify(lower, "OnPress", true);
            StandIn.Run(3);
            UICamera.Notify(lower, "OnPress", false);
            StandIn.Run(2);
            Assert.Equal(1, champion.grabs);
            Assert.Equal(beforeTap, player.transform.position.y);

            // While the game is over the gates refuse both.
            EndGameBehavior.instance.gameIsOver = true;
            UICamera.Notify(upper, "OnPress", true);
            StandIn.Run(30);
            UICamera.Notify(upper, "OnPress", false);
            Assert.Equal(beforeTap, player.transform.position.y);
            Assert.Equal(1, champion.grabs);
        }
    
        // ---- A story run with the real champion ----

        private static readonly string[] parts = { "head", "body", "left arm", "right arm", "legs" };

        /// <summary>A sprite part: mesh, sprite and an animator on the shared placeholder clips.</summary>
        private static GameObject Part(Transform parent, string name, tk2dSpriteAnimation clips)
        {
            GameObject part = SetupHost.Child(parent, name);
            part.AddComponent<MeshRenderer>();
            part.AddComponent<tk2dSprite>();
            part.AddComponent<tk2dSpriteAnimator>().Library = clips;
            return part;
        }

        /// <summary>
        /// The "blitzcrank" player prefab: its behaviours, the sprite parts with placeholder run and
        /// grab clips, the hand on its chain, the hit boxes and effects.
        /// </summary>
        private static GameObject BlitzcrankPrefab()
        {
            GameObject player = new GameObject("blitzcrank");
            tk2dSpriteAnimation clips = player.AddComponent<tk2dSpriteAnimation>();
            var list = new System.Collections.Generic.List<tk2dSpriteAnimationClip>();
            foreach (string clip in new[] { "run_head", "run_body", "run_left_arm", "run_right_arm", "run_legs", "head_expression_miss", "slowed_effect" })
            {
                list.Add(new tk2dSpriteAnimationClip { name = clip, fps = 20f, frames = new tk2dSpriteAnimationFrame[8], wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop });
            }
            list.Add(new tk2dSpriteAnimationClip { name = "grab_right_arm", fps = 20f, frames = new tk2dSpriteAnimationFrame[4], wrapMode = tk2dSpriteAnimationClip.WrapMode.Once });
            clips.clips = list.ToArray();

            BoundedMovement bounds = player.AddComponent<BoundedMovement>();
            bounds.DEFAULT_TOP_BOUND = 0.4f;
            bounds.DEFAULT_BOTTOM_BOUND = -0.4f;
            bounds.enabled = false;
            player.AddComponent<PlayerMovementBehavior>().enabled = false;
            player.AddComponent<MoveToLaneBehavior>().currentLane = 3;
            player.AddComponent<FollowTargetScript>();
            player.AddComponent<StunnedBehavior>().enabled = false;
            player.AddComponent<FrozenBehavior>().enabled = false;
            player.AddComponent<WhimsyTransformBehavior>().enabled = false;
            player.AddComponent<FireBehavior>().enabled = false;
            player.AddComponent<SlowPlayerBehavior>().enabled = false;
            player.AddComponent<FullSlowPlayerBehavior>().enabled = false;
            player.AddComponent<MoveToPositionRelativeToTargetBehavior>().enabled = false;
            BlitzcrankAnimationController champion = player.AddComponent<BlitzcrankAnimationController>();
            champion.timeToCloseDoor = 0.5f;
            champion.timeToBlinkWhenHit = 1f;
            champion.timeBetweenBlinkStates = 0.1f;

            Transform sprites = SetupHost.Child(player.transform, "sprites").transform;
            foreach (string part in parts)
            {
                Part(sprites, part, clips);
            }
            SetupHost.Child(sprites.Find("right arm"), "grab position").transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
            Transform door = Part(sprites, "door", clips).transform;
            SetupHost.Child<ParticleSystem>(door, "smoke 1");
            SetupHost.Child<ParticleSystem>(door, "smoke 2");
            Part(sprites, "flash", clips).AddComponent<SetInvisibleAfterAnimationCompleteBehavior>().enabled = false;
            GameObject chain = SetupHost.Child(sprites, "chain");
            chain.AddComponent<MeshRenderer>();
            chain.AddComponent<tk2dTiledSprite>();
            chain.AddComponent<GrabChainScaleBehavior>().enabled = false;

            GameObject grab = SetupHost.Child(player.transform, "grab");
            grab.transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
            grab.AddComponent<BoxCollider>().isTrigger = true;
            grab.AddComponent<GrabExpandBehavior>().enabled = false;
            grab.AddComponent<GrabRetractBehavior>().enabled = false;
            grab.AddComponent<GrabCollisionBehavior>();
            GameObject hand = SetupHost.Child(grab.transform, "sprite");
            hand.AddComponent<MeshRenderer>().enabled = false;
            hand.AddComponent<tk2dSprite>();

            SetupHost.Child<MeshRenderer>(player.transform, "shadow");
            SetupHost.Child<ParticleSystem>(player.transform, "slowed smoke");
            Part(player.transform, "slowed effect", clips);
            SetupHost.Child<ParticleSystem>(player.transform, "small ice chunks left");
            SetupHost.Child<ParticleSystem>(player.transform, "small ice chunks right");
            return StandIn.Prefab(player);
        }

        /// <summary>
        /// The game screen as the first scene, with what the run needs: the grab settings, the camera,
        /// lanes, the run's managers, the champion's prefab and the controls.
        /// </summary>
        private static void StoryGameScreen()
        {
            Constants constants = GameObject.Find("_UniversalManagers").GetComponent<Constants>();
            constants.TIME_TO_SHOOT_GRAB = 0.5f;
            constants.TIME_TO_RETRACT_GRAB = 0.5f;
            constants.BASE_GRAB_LENGTH = 1f;
            constants.BASE_MOVEMENT_SPEED = 1f;
            StandIn.RegisterPrefab("blitzcrank", BlitzcrankPrefab());
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            Camera main = camera.AddComponent<Camera>();
            main.orthographicSize = 1f;
            CameraManager cameras = camera.AddComponent<CameraManager>();
            cameras.main = main;
            cameras.cameraTarget = new GameObject("camera target").transform;
            Part(new GameObject("tap to escape").transform, "sprite", null);

            GameObject managers = new GameObject("game managers");
            managers.AddComponent<HealthManager>().enabled = false;
            managers.AddComponent<TimeManager>().enabled = false;
            managers.AddComponent<IntroSequenceBehavior>().enabled = false;
            managers.AddComponent<EndGameBehavior>().enabled = false;
            GameManager game = managers.AddComponent<GameManager>();
            game.gameTimeScale = 1f;
            game.enabled = false;
            managers.AddComponent<BossManager>().enabled = false;
            managers.AddComponent<PowerupManager>().enabled = false;
            LaneManager lanes = managers.AddComponent<LaneManager>();
            lanes.enabled = false;
            lanes.lanes = new GameObject[6];
            for (int i = 0; i < lanes.lanes.Length; i++)
            {
                lanes.lanes[i] = new GameObject("Lane " + i);
                lanes.lanes[i].transform.position = new Vector3(0f, 0.6f - 0.2f * i, 0f);
            }
            GameObject arrows = new GameObject("control arrows");
            foreach (string arrow in new[] { "up arrow", "down arrow" })
            {
                SetupHost.Child<UIWidget>(arrows.transform, arrow).gameObject.AddComponent<TweenAlpha>().enabled = false;
            }
            arrows.AddComponent<ControlArrowManager>();

            GameObject controls = new GameObject("controls");
            Transform web = SetupHost.Child(SetupHost.Child(controls.transform, "control scheme pressing hemispheres: left panel").transform, "web panels").transform;
            upper = Hemisphere(web, "upper");
            lower = Hemisphere(web, "lower");
            controls.AddComponent<ControlsManager>();
        }

        [Fact]
        public void StoryRunBlitzcrankChangesLaneThrowsAndPullsBackHisGrabAndBlinksWhenHit()
        {
            SetupHost.Start(4, StoryGameScreen);
            player = ChampionManager.instance.player;
            HealthManager.instance.lives = 3;
            HealthManager.instance.canBeHit = true;
            Assert.IsType<BlitzcrankAnimationController>(PlayerAnimationController.instance);
            IntroSequenceBehavior.instance.canGrab = true;
            ControlsManager.StartInitialControlSequence();
            Transform sprites = player.transform.Find("sprites");
            tk2dSpriteAnimator rightArm = sprites.Find("right arm").GetComponent<tk2dSpriteAnimator>();
            Assert.Equal("run_right_arm", rightArm.CurrentClip.name);

            // A lane up from the upper press area.
            float startY = player.transform.position.y;
            UICamera.Notify(upper, "OnPress", true);
            StandIn.Run(30);
            UICamera.Notify(upper, "OnPress", false);
            Assert.True(player.transform.position.y > startY);

            // A tap throws the hand out to the grab length and pulls it back to the arm.
            Transform grab = player.transform.Find("grab");
            float handStart = grab.position.x;
            UICamera.Notify(lower, "OnPress", true);
            StandIn.Step();
            UICamera.Notify(lower, "OnPress", false);
            StandIn.Step();
            Assert.Equal("grab_right_arm", rightArm.CurrentClip.name);
            Assert.True(grab.GetComponent<GrabExpandBehavior>().enabled);
            Assert.True(StandIn.RunUntil(() => grab.GetComponent<GrabRetractBehavior>().enabled, 120));
            Assert.True(grab.position.x >= player.transform.position.x + 1.1f * UpgradeManager.instance.grabLength);
            Assert.True(StandIn.RunUntil(() => !grab.GetComponent<GrabRetractBehavior>().enabled, 120));
            Assert.Equal(handStart, grab.position.x, 3);
            Assert.Equal("run_right_arm", rightArm.CurrentClip.name);

            // A hit costs a life and blinks the champion, who can be hit again once the blink ends.
            StandIn.Step();
            int lives = HealthManager.instance.lives;
            HealthManager.instance.LoseLife(true, true);
            Assert.Equal(lives - 1, HealthManager.instance.lives);
            Assert.False(HealthManager.instance.canBeHit);
            MeshRenderer body = sprites.Find("body").GetComponent<MeshRenderer>();
            Assert.True(StandIn.RunUntil(() => !body.enabled, 30));
            Assert.True(StandIn.RunUntil(() => HealthManager.instance.canBeHit, 90));
            Assert.True(body.enabled);
        }
}
}
