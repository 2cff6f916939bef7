using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J13: the intro comic before the first run, and the outro comic after the victory.</summary>
    public class J13ComicsTests
    {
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
            Assert.False(GameObject.Find("intro comic button").GetComponent<UIButton>().isEnabled);

            SetupHost.Click(GameObject.Find("initial play button"));
            Assert.True(StandIn.RunUntil(() => Arrived(2), 600));
            UISprite panel = SetupHost.Find("comic/panel").GetComponent<UISprite>();
            Assert.Equal("comic-intro-blitz-1", panel.spriteName);

            // A click turns the page; so does the page's time running out.
            SetupHost.Click(GameObject.Find("comic"));
            Assert.Equal("comic-intro-blitz-2", panel.spriteName);
            StandIn.Run(130);
            Assert.Equal("comic-intro-blitz-3", panel.spriteName);
            Assert.False(SaveDataManager.instance.hasSeenIntroComic);

            SetupHost.Click(GameObject.Find("comic"));
            Assert.True(SaveDataManager.instance.hasSeenIntroComic);
            Assert.True(StandIn.RunUntil(() => Arrived(4), 600));
            Assert.Equal(Enums.BackgroundAreas.SummonersRift, StartingGameInfoManager.startingBackground);
            Assert.Equal(Enums.BossType.Singed, StartingGameInfoManager.startingNextBoss);

            // Back on the title once the tutorial has been seen, the comic button replays the comic, which returns to the title.
            TutorialSequenceBehavior.instance.hasSeenTutorial = true;
            ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX, true, true);
            Assert.True(StandIn.RunUntil(() => Arrived(1), 600));
            Assert.True(GameObject.Find("intro comic button").GetComponent<UIButton>().isEnabled);
            SetupHost.Click(GameObject.Find("intro comic button"));
            Assert.True(StandIn.RunUntil(() => Arrived(2), 600));
            for (int page = 0; page < 3; page++)
            {
                SetupHost.Click(GameObject.Find("comic"));
            }
            Assert.True(StandIn.RunUntil(() => Arrived(1), 600));
        }

        [Fact]
        public void BeatingBaronCountsAGameBeatenAsTheChampionThenTheVictoryLeadsThroughTheOutroComicToTheResults()
        {
            GameObject player = null;
            SetupHost.Start(4, () =>
            {
                SetupHost.GameScreen(false);
                Transform target = GameObject.Find("camera target").transform;
                GameObject flash = SetupHost.Child<UISprite>(target, "camera flash").gameObject;
                FadeInOrOutSpriteBehavior fade = flash.AddComponent<FadeInOrOutSpriteBehavior>();
                fade.isUI = true;
                fade.endAlpha = 1f;
                fade.alphaCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
                fade.enabled = false;
                new GameObject("cameras").AddComponent<CameraManager>().cameraTarget = target;
                new GameObject("victory border").AddComponent<UISprite>().enabled = false;
                player = new GameObject("blitzcrank");
                player.AddComponent<PlayerVictoryMovementBehavior>().enabled = false;
            });
            GameObject results = GameObject.Find("results popup");
            results.SetActive(false);
            GameObject outro = new GameObject("outro comic popup");
            SetupHost.Child<TweenScale>(outro.transform, "circle").enabled = false;
            SetupHost.Child<UISprite>(outro.transform, "panel");
            OutroComicBehavior comic = outro.AddComponent<OutroComicBehavior>();
            comic.preCircleTime = comic.initialCircleScaleTime = comic.winkTime = comic.finalCircleScaleTime = comic.blackScreenTime = 0.5f;
            outro.SetActive(false);
            PopupCollection.instance.victoryPopup = new GameObject("victory popup");
            PopupCollection.instance.victoryPopup.SetActive(false);
            PopupCollection.instance.outroComicPopup = outro;
            PopupCollection.instance.gameOverPopup = results;
            Assert.False(ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.Thresh));

            // The champion's victory jump ends in the victory sequence.
            player.GetComponent<PlayerVictoryMovementBehavior>().StartVictorySequence();
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.Victory, 120));
            Assert.True(GameObject.Find("victory border").GetComponent<UISprite>().enabled);
            Assert.Equal(1, StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey));
            Assert.Single(AchievementsManager.achievements, a => a is CompleteStoryModeAsCharacterAchievement && a.completed);
            Assert.True(ChampionManager.instance.CanBePurchased(Enums.PlayableChampions.Thresh));

            // The victory hands on to the outro comic, which closes on the champion, then to the results of the end of the game.
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.OutroComic, 600));
            Assert.Equal("comic-end-blitz", outro.transform.Find("panel").GetComponent<UISprite>().spriteName);
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.GameOver, 600));
            Assert.True(results.activeSelf);
            Assert.False(outro.activeSelf);
            Assert.False(results.transform.Find("results panel/buttons/play again button").gameObject.activeSelf);
        }
    }
}
