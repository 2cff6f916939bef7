using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J12: after a game over the results count up the run (a held button skips), the run is saved, a struggling first run offers the tutorial again, and the shop button leads to the setup screen.</summary>
    public class J12ResultsTests
    {
        [Fact]
        public void TheResultsTallyTheRunWhichIsSavedThenTheShopButtonOpensTheSetupScreen()
        {
            // A player with 500 gold saved starts a run from the setup screen: Blitzcrank on Summoner's Rift.
            SetupHost.Start(3, () =>
            {
                PlayerPrefs.SetInt("totalGold", 500);
                PlayerPrefs.SetInt("hasSeenTutorial", 1);
                SetupHost.SetupScreen();
            });
            SetupHost.Register(3, SetupHost.SetupScreen);
            SetupHost.Register(4, StoryHost.GameScreenWithResults);
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();
            SetupHost.Click(SetupHost.Find("map window/start button"));
            Assert.True(StandIn.RunUntil(() => IntroSequenceBehavior.instance != null && IntroSequenceBehavior.instance.canGrab, 600));

            // One poro caught, then the player steps out of its lane and lets the poros past until Baron has eaten it.
            StoryHost.Press(StoryHost.lower, 2);
            Assert.True(StandIn.RunUntil(() => LaneManager.instance.spawns[3].laneContents.Count == 1 && ControlsManager.PlayerCanMove(), 300));
            StoryHost.Press(StoryHost.upper, 20);
            GameObject results = PopupCollection.instance.gameOverPopup;
            Assert.True(StandIn.RunUntil(() => results.activeSelf, 3600));
            Assert.True(EndGameBehavior.instance.hasBeenEaten);
            Assert.Equal(0, HealthManager.instance.lives);

            Transform panel = results.transform.Find("results panel");
            UILabel totalGold = panel.Find("top bar/total gold/label").GetComponent<UILabel>();
            StandIn.Run(30);
            Assert.InRange(int.Parse(totalGold.text), 501, 504);

            // Holding the button skips to the end of every tally.
            StandIn.SetMouse(Vector3.zero, true);
            StandIn.Step();
            StandIn.SetMouse(Vector3.zero, false);
            string gold = Localization.Get("gold");
            Assert.Equal("+5" + gold, panel.Find("score area/gold collected/number").GetComponent<UILabel>().text);
            Assert.Equal("+0" + gold, panel.Find("score area/breakthrough bonuses/number").GetComponent<UILabel>().text);
            Assert.Equal("+0" + gold, panel.Find("score area/boss streak bonuses/number").GetComponent<UILabel>().text);
            Assert.Equal("5", panel.Find("score area/current gold/label").GetComponent<UILabel>().text);
            Assert.Equal("505", totalGold.text);
            Assert.Equal("1", panel.Find("poros saved area/poros").GetComponent<UILabel>().text);
            Assert.True(StartingGameInfoManager.shouldDisplayTutorialAgain);

            SetupHost.Click(panel.Find("buttons/shop button").gameObject);
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && !ScreenManager.instance.isChangingScreens, 600));

            // What the end of the run saved is there after a restart.
            StandIn.Reset();
            Assert.Equal(505, PlayerPrefs.GetInt("totalGold"));
            Assert.Equal(1, PlayerPrefs.GetInt("Stats-" + StatisticsManager.numWhitePorosCaughtKey));
        }
    }
}
