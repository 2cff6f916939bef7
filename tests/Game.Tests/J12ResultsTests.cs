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
            SetupHost.Start(4, () => SetupHost.GameScreen(false));
            SetupHost.Register(3, SetupHost.SetupScreen);
            GameObject results = GameObject.Find("results popup");
            PopupCollection.instance.gameOverPopup = results;
            results.SetActive(false);
            UserData.hasLogined = false;
            UserData.curStageBestNum = 0;

            // A run: 500 gold saved before, 100 picked up, a breakthrough bonus of 30 and a streak bonus of 20, 9 poros caught (a struggling first run).
            CurrencyManager.instance.totalGold = 500;
            CurrencyManager.instance.currentGold += 100;
            CurrencyManager.instance.breakthroughBonuses = 30;
            CurrencyManager.instance.streakBonuses = 20;
            CurrencyManager.instance.currentGold += 50;
            for (int i = 0; i < 9; i++)
            {
                PoroManager.instance.whitePorosCaught++;
                StatisticsManager.IncrementStatistic(StatisticsManager.numWhitePorosCaughtKey);
            }

            // Baron has eaten the player: the end of the run saves and opens the results, as EndGameBehavior's countdown ends.
            EndGameBehavior.instance.SetInitialSaveData();
            EndGameBehavior.instance.SetFinalSaveData();
            SoftPauseScript.softPaused = true;
            PopupManager.instance.currentPopup = Enums.PopupType.GameOver;

            Transform panel = results.transform.Find("results panel");
            UILabel goldCollected = panel.Find("score area/gold collected/number").GetComponent<UILabel>();
            string gold = Localization.Get("gold");
            StandIn.Run(30);
            int counted = int.Parse(goldCollected.text.Trim('+').Replace(gold, ""));
            Assert.InRange(counted, 1, 99);

            // Holding the button skips to the end of every tally.
            StandIn.SetMouse(Vector3.zero, true);
            StandIn.Step();
            StandIn.SetMouse(Vector3.zero, false);
            Assert.Equal("+100" + gold, goldCollected.text);
            Assert.Equal("+30" + gold, panel.Find("score area/breakthrough bonuses/number").GetComponent<UILabel>().text);
            Assert.Equal("+20" + gold, panel.Find("score area/boss streak bonuses/number").GetComponent<UILabel>().text);
            Assert.Equal("150", panel.Find("score area/current gold/label").GetComponent<UILabel>().text);
            Assert.Equal("650", panel.Find("top bar/total gold/label").GetComponent<UILabel>().text);
            Assert.Equal("9", panel.Find("poros saved area/poros").GetComponent<UILabel>().text);
            Assert.True(StartingGameInfoManager.shouldDisplayTutorialAgain);

            SetupHost.Click(panel.Find("buttons/shop button").gameObject);
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && !ScreenManager.instance.isChangingScreens, 600));

            // What the end of the run saved is there after a restart.
            StandIn.Reset();
            Assert.Equal(650, PlayerPrefs.GetInt("totalGold"));
            Assert.Equal(9, PlayerPrefs.GetInt("Stats-" + StatisticsManager.numWhitePorosCaughtKey));
        }
    }
}
