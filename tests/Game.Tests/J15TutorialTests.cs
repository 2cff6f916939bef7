using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J15: the tutorial of the first run, replayed from the title's tutorial button.</summary>
    public class J15TutorialTests
    {
        private static void Title()
        {
            Transform panel = new GameObject("Title Panel").transform;
            SetupHost.Child(panel, "normal buttons");
            SetupHost.Child(panel, "initial play button");
            GameObject tutorial = SetupHost.Child(panel, "tutorial button");
            tutorial.AddComponent<UIButton>();
            tutorial.AddComponent<TitleScreenPlayTutorialButtonBehavior>();
            panel.gameObject.AddComponent<PopulateTitleScreenAssetsBehavior>();
        }

        /// <summary>
        /// The game screen's parts the tutorial uses: lanes, the champion prefab, the marker prefab and the
        /// thumbs. The champion moves only through its BoundedMovement here.
        /// </summary>
        private static void Game()
        {
            new GameObject("camera target");
            LaneManager lanes = new GameObject("lanes").AddComponent<LaneManager>();
            lanes.lanes = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                lanes.lanes[i] = SetupHost.Child(lanes.transform, "lane " + i);
                lanes.lanes[i].transform.position = new Vector3(0f, 0.6f - 0.2f * i, 0f);
            }
            lanes.enabled = false;

            Transform thumbs = new GameObject("Tutorial Panel").transform;
            GameObject left = SetupHost.Child(thumbs, "left thumb");
            left.AddComponent<TweenRotation>().enabled = false;
            GameObject ripple = SetupHost.Child(left.transform, "ripple");
            ripple.AddComponent<UISprite>();
            ripple.AddComponent<UISpriteAnimation>();
            left.AddComponent<TutorialLeftThumbBehavior>();
            left.SetActive(false);
            Transform right = SetupHost.Child(thumbs, "right hand").transform;
            SetupHost.Child<UISpriteAnimation>(right, "ripple");
            GameObject rightThumb = SetupHost.Child(right, "right thumb");
            rightThumb.AddComponent<TweenScale>().enabled = false;
            rightThumb.AddComponent<TutorialRightThumbBehavior>();
            rightThumb.SetActive(false);
        }

        private static void Prefabs()
        {
            GameObject player = new GameObject("blitzcrank");
            player.AddComponent<FollowTargetScript>();
            BoundedMovement bounds = player.AddComponent<BoundedMovement>();
            bounds.DEFAULT_TOP_BOUND = 0.4f;
            bounds.DEFAULT_BOTTOM_BOUND = -0.4f;
            player.AddComponent<PlayerMovementBehavior>().enabled = false;
            StandIn.RegisterPrefab("blitzcrank", StandIn.Prefab(player));

            GameObject marker = new GameObject("tutorialMarker");
            GameObject sprite = SetupHost.Child(marker.transform, "marker");
            sprite.AddComponent<tk2dSprite>();
            sprite.AddComponent<TweenRotation>().enabled = false;
            SetupHost.Child<tk2dSprite>(marker.transform, "shadow");
            TutorialMarkerBehavior behavior = marker.AddComponent<TutorialMarkerBehavior>();
            behavior.timeToFadeIn = behavior.timeToFadeOut = 0.2f;
            StandIn.RegisterPrefab("tutorialMarker", StandIn.Prefab(marker));
        }

        private static void Move(float amount, int frames)
        {
            BoundedMovement bounds = ChampionManager.instance.player.GetComponent<BoundedMovement>();
            for (int i = 0; i < frames; i++)
            {
                bounds.amountToMove = amount;
                StandIn.Step();
            }
        }

        [Fact]
        public void TheTutorialStepsThroughMovingGrabbingAndBumpingAndIsReplayedFromTheTitle()
        {
            SetupHost.Start(1, Title);
            StandIn.Build(Prefabs);
            SetupHost.Register(4, Game);
            TutorialSequenceBehavior tutorial = TutorialSequenceBehavior.instance;
            tutorial.numGrabsToFinish = tutorial.numBumpsToFinish = 1;
            tutorial.thumbPressTime = 0.5f;
            Assert.True(GameObject.Find("initial play button").activeSelf);
            Assert.False(GameObject.Find("tutorial button").GetComponent<UIButton>().isEnabled);
            Assert.True(tutorial.IsDue());

            // The first run (after the intro comic); its intro hands the tutorial the run when it is due.
            ScreenManager.instance.ChangeScreen(Constants.instance.GAME_SCREEN_INDEX, true, true);
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4 && !ScreenManager.instance.isChangingScreens, 600));
            tutorial.enabled = true;
            Assert.True(GameObject.Find("left thumb").activeSelf);
            Assert.NotNull(GameObject.Find("tutorialMarker(Clone)"));

            Move(-0.1f, 10);
            Assert.True(tutorial.hasShownLeft);
            Move(0.1f, 6);
            StandIn.Step();
            Assert.True(tutorial.hasShownLeft2);
            Assert.Null(GameObject.Find("left thumb"));
            Assert.True(GameObject.Find("right thumb").activeSelf);

            tutorial.numGrabs++;
            StandIn.Run(40);
            Assert.True(tutorial.enabled);
            tutorial.numBumps++;
            StandIn.Step();
            Assert.False(tutorial.enabled);
            Assert.True(tutorial.hasSeenTutorial);
            Assert.Equal(1, SaveDataManager.instance.GetInt(Constants.instance.NUM_GAMES_SEEN_BUMP_TUTORIAL_KEY, 0));
            Assert.False(tutorial.IsDue());

            // Back on the title, the tutorial button forces every step again.
            SetupHost.Register(1, Title);
            ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX, true, true);
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 1 && !ScreenManager.instance.isChangingScreens, 600));
            ChampionManager.instance.currentChampion = Enums.PlayableChampions.Thresh;

            SetupHost.Click(GameObject.Find("tutorial button"));
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4 && !ScreenManager.instance.isChangingScreens, 600));
            Assert.Equal(Enums.PlayableChampions.Blitzcrank, ChampionManager.instance.currentChampion);
            Assert.True(tutorial.IsDue());
            tutorial.enabled = true;
            Assert.False(tutorial.hasShownLeft);
            Assert.True(GameObject.Find("left thumb").activeSelf);
        }
    }
}
