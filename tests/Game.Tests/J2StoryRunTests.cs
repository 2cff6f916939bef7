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
    }
}
