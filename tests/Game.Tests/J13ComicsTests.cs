/*
 * Plays the intro comic through scene builders that SetupHost registers per level: 1 is the title,
 * 2 the comic, 4 the game. Clicks and StandIn frames move it along, and Arrived waits for each
 * screen change to finish. The first play goes title, comic, game and sets the saved comic flag
 * only when the last page is left. A later replay from the title's comic button goes comic, title.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J13: the intro comic before the first run. (The outro comic after the victory is played at the end of
    /// J3BossFightTests, from Baron Nashor's defeat.)</summary>
    public class J13ComicsTests
    {
        /// <summary>
        /// Three pages of 2 seconds each; the test expects sprite names ending -1, -2 and -3 on the
        /// "panel" sprite.
        /// </summary>
        private static void Comic()
        {
            GameObject comic = new GameObject("comic");
            SetupHost.Child<UISprite>(comic.transform, "panel");
            IntroComicBehavior behavior = comic.AddComponent<IntroComicBehavior>();
            behavior.numPages = 3;
            behavior.timePerPage = 2f;
        }

        private static void Title()
        {
            new GameObject("initial play button").AddComponent<TitleScreenInitialPlayButtonBehavior>();
            GameObject replay = new GameObject("intro comic button");
            replay.AddComponent<UIButton>();
            replay.AddComponent<TitleScreenIntroComicButtonBehavior>();
        }

        /// <summary>
        /// The level number can change before the screen transition ends, so arrival also waits for
        /// isChangingScreens to turn false.
        /// </summary>
        private static bool Arrived(int level)
        {
            return Application.loadedLevel == level && !ScreenManager.instance.isChangingScreens;
        }

        [Fact]
        public void TheTitlesFirstPlayShowsTheIntroComicThenTheGameAndItsReplayReturnsToTheTitle()
        {
            SetupHost.Start(1, Title);
            SetupHost.Register(1, Title);
            SetupHost.Register(2, Comic);
            // Before the comic has been seen, the replay button starts disabled.
            Assert.False(GameObject.Find("intro comic button").GetComponent<UIButton>().isEnabled);

            SetupHost.Click(GameObject.Find("initial play button"));
            Assert.True(StandIn.RunUntil(() => Arrived(2), 600));
            UISprite panel = SetupHost.Find("comic/panel").GetComponent<UISprite>();
            Assert.Equal("comic-intro-blitz-1", panel.spriteName);

            // A click turns the page; so does the page's time running out.
            SetupHost.Click(GameObject.Find("comic"));
            Assert.Equal("comic-intro-blitz-2", panel.spriteName);
            // Page 2 is expected to time out within these 130 frames and turn to page 3 with no
            // click.
            StandIn.Run(130);
            Assert.Equal("comic-intro-blitz-3", panel.spriteName);
            // The seen flag is still unset on the last page; it is set only by leaving it.
            Assert.False(SaveDataManager.instance.hasSeenIntroComic);

            SetupHost.Click(GameObject.Find("comic"));
            Assert.True(SaveDataManager.instance.hasSeenIntroComic);
            Assert.True(StandIn.RunUntil(() => Arrived(4), 600));
            // The first run starts on Summoner's Rift with Singed as the next boss.
            Assert.Equal(Enums.BackgroundAreas.SummonersRift, StartingGameInfoManager.startingBackground);
            Assert.Equal(Enums.BossType.Singed, StartingGameInfoManager.startingNextBoss);

            // Back on the title once the tutorial has been seen, the comic button replays the comic, which returns to the title.
            TutorialSequenceBehavior.instance.hasSeenTutorial = true;
            ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX, true, true);
            Assert.True(StandIn.RunUntil(() => Arrived(1), 600));
            Assert.True(GameObject.Find("intro comic button").GetComponent<UIButton>().isEnabled);
            SetupHost.Click(GameObject.Find("intro comic button"));
            Assert.True(StandIn.RunUntil(() => Arrived(2), 600));
            // One click per page; the click on page 3 leaves the comic, and this time it goes back
            // to the title.
            for (int page = 0; page < 3; page++)
            {
                SetupHost.Click(GameObject.Find("comic"));
            }
            Assert.True(StandIn.RunUntil(() => Arrived(1), 600));
        }
    }
}
