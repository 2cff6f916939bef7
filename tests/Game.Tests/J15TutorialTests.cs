/*
 * Plays the first-run tutorial and then its replay. Title and Game build levels 1 and 4, and a
 * one-page comic builds level 2. Presses on the lower and upper areas move the player, and StandIn
 * frames advance until the tutorial's flags and counters show each step done. Settings on
 * TutorialSequenceBehavior.instance, such as one grab and one bump to finish, keep the run short.
 * The title's tutorial button then forces every step again, keeping the chosen champion.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J15: the tutorial of the first run, replayed from the title's tutorial button.</summary>
    public class J15TutorialTests
    {
        /// <summary>
        /// A title panel with the initial play button and a tutorial button carrying a UIButton,
        /// whose enabled state the test reads.
        /// </summary>
        private static void Title()
        {
            Transform panel = new GameObject("Title Panel").transform;
            SetupHost.Child(panel, "normal buttons");
            SetupHost.Child<TitleScreenInitialPlayButtonBehavior>(panel, "initial play button");
            GameObject tutorial = SetupHost.Child(panel, "tutorial button");
            tutorial.AddComponent<UIButton>();
            tutorial.AddComponent<TitleScreenPlayTutorialButtonBehavior>();
            panel.gameObject.AddComponent<PopulateTitleScreenAssetsBehavior>();
        }

        /// <summary>
        /// The story game screen with the tutorial's thumbs and its marker prefab.
        /// </summary>
        private static void Game()
        {
            StoryHost.GameScreen();
            Transform thumbs = new GameObject("Tutorial Panel").transform;
            GameObject left = SetupHost.Child(thumbs, "left thumb");
            left.AddComponent<TweenRotation>().enabled = false;
            GameObject ripple = SetupHost.Child(left.transform, "ripple");
            ripple.AddComponent<UISprite>();
            ripple.AddComponent<UISpriteAnimation>();
            left.AddComponent<TutorialLeftThumbBehavior>();
            // The left thumb starts inactive; the test expects it active once the tutorial takes
            // over the run.
            left.SetActive(false);
            Transform right = SetupHost.Child(thumbs, "right hand").transform;
            SetupHost.Child<UISpriteAnimation>(right, "ripple");
            GameObject rightThumb = SetupHost.Child(right, "right thumb");
            rightThumb.AddComponent<TweenScale>().enabled = false;
            rightThumb.AddComponent<TutorialRightThumbBehavior>();
            // The right thumb also starts inactive, and the test expects it shown only after both
            // left-thumb steps.
            rightThumb.SetActive(false);

            GameObject marker = new GameObject("tutorialMarker");
            GameObject sprite = SetupHost.Child(marker.transform, "marker");
            sprite.AddComponent<tk2dSprite>();
            sprite.AddComponent<TweenRotation>().enabled = false;
            SetupHost.Child<tk2dSprite>(marker.transform, "shadow");
            TutorialMarkerBehavior behavior = marker.AddComponent<TutorialMarkerBehavior>();
            // Marker fades are shortened to 0.2 seconds each.
            behavior.timeToFadeIn = behavior.timeToFadeOut = 0.2f;
            // Registered under "tutorialMarker", so the tutorial's spawned copy is found as
            // "tutorialMarker(Clone)".
            StandIn.RegisterPrefab("tutorialMarker", StandIn.Prefab(marker));
            // Needed for the replay, which plays as PiltoverBlitz.
            StandIn.RegisterPrefab("piltoverblitz", StoryHost.Blitzcrank());
        }

        [Fact]
        public void TheTutorialStepsThroughMovingGrabbingAndBumpingAndIsReplayedFromTheTitle()
        {
            SetupHost.Start(1, Title);
            // A single page with 10 seconds on it, so one click leaves the comic well before its
            // time runs out.
            SetupHost.Register(2, () =>
            {
                GameObject comic = new GameObject("comic");
                SetupHost.Child<UISprite>(comic.transform, "panel");
                IntroComicBehavior pages = comic.AddComponent<IntroComicBehavior>();
                pages.numPages = 1;
                pages.timePerPage = 10f;
            });
            SetupHost.Register(4, Game);
            TutorialSequenceBehavior tutorial = TutorialSequenceBehavior.instance;
            // One grab and one bump are set to finish their steps.
            tutorial.numGrabsToFinish = tutorial.numBumpsToFinish = 1;
            tutorial.thumbPressTime = 0.5f;
            Assert.True(GameObject.Find("initial play button").activeSelf);
            // Before the tutorial is seen, the tutorial button is disabled and IsDue holds.
            Assert.False(GameObject.Find("tutorial button").GetComponent<UIButton>().isEnabled);
            Assert.True(tutorial.IsDue());

            // The first run, after the intro comic: the game's intro hands the tutorial the run once the controls start.
            SetupHost.Click(GameObject.Find("initial play button"));
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 2 && !ScreenManager.instance.isChangingScreens, 600));
            SetupHost.Click(GameObject.Find("comic"));
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4, 600));
            Assert.True(IntroSequenceBehavior.instance.enabled);
            // On arrival the intro runs and the tutorial does not; the tutorial becomes enabled
            // only as the controls start.
            Assert.False(tutorial.enabled);
            Assert.True(StandIn.RunUntil(() => tutorial.enabled && !ScreenManager.instance.isChangingScreens, 600));
            Assert.True(IntroSequenceBehavior.instance.canGrab);
            Assert.True(GameObject.Find("left thumb").activeSelf);
            Assert.NotNull(GameObject.Find("tutorialMarker(Clone)"));

            // Down to the bottom bound, then back up through lane 2, on the press areas.
            StoryHost.Press(StoryHost.lower, 70);
            Assert.True(tutorial.hasShownLeft);
            StoryHost.Press(StoryHost.upper, 60);
            // One more frame is taken before the second left-thumb step is counted as shown.
            StandIn.Step();
            Assert.True(tutorial.hasShownLeft2);
            // After both left-thumb steps, the left thumb is no longer found and the right thumb
            // shows.
            Assert.Null(GameObject.Find("left thumb"));
            Assert.True(GameObject.Find("right thumb").activeSelf);

            // A tap grabs lane 2's poro; the lane's next row runs at the player and is bumped.
            StoryHost.Press(StoryHost.upper, 2);
            Assert.True(StandIn.RunUntil(() => tutorial.numGrabs == 1, 120));
            Assert.True(tutorial.enabled);
            // The tutorial disables itself once the bump is done; this may take up to 900 frames.
            Assert.True(StandIn.RunUntil(() => !tutorial.enabled, 900));
            Assert.Equal(1, tutorial.numBumps);
            Assert.True(tutorial.hasSeenTutorial);
            // The bump tutorial's count of games seen is saved as 1, and the tutorial is no longer
            // due.
            Assert.Equal(1, SaveDataManager.instance.GetInt(Constants.instance.NUM_GAMES_SEEN_BUMP_TUTORIAL_KEY, 0));
            Assert.False(tutorial.IsDue());

            // Back on the title, the tutorial button forces every step again; a Blitz skin plays it as itself.
            SetupHost.Register(1, Title);
            ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX, true, true);
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 1 && !ScreenManager.instance.isChangingScreens, 600));
            // The champion is set before the click; the assert after loading shows the replay
            // keeps it.
            ChampionManager.instance.currentChampion = Enums.PlayableChampions.PiltoverBlitz;

            SetupHost.Click(GameObject.Find("tutorial button"));
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4 && !ScreenManager.instance.isChangingScreens, 600));
            Assert.Equal(Enums.PlayableChampions.PiltoverBlitz, ChampionManager.instance.currentChampion);
            // IsDue holds again although hasSeenTutorial was set, because the button forces the
            // replay.
            Assert.True(tutorial.IsDue());
            Assert.True(StandIn.RunUntil(() => tutorial.enabled, 60));
            // hasShownLeft is cleared, so the replay starts again from the left thumb.
            Assert.False(tutorial.hasShownLeft);
            Assert.True(GameObject.Find("left thumb").activeSelf);
        }
    }
}
