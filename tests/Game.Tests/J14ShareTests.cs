/*
 * Sets a new stage best and checks the share popup's text, screenshot file and share log. The game
 * screen is built with share and SDK objects and the Chinese text. A hand-built share popup, wired
 * to SharePopup.OnShareClick, is registered alongside the hidden results popup. The end-of-game
 * save and pause state are set by hand, and the popup is awaited after the tally.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J14: a new best for the stage offers, once the results are counted, a share of a screenshot with the stage's text.</summary>
    public class J14ShareTests
    {
        [Fact]
        public void ANewStageBestIsSharedAsAScreenshotWithItsText()
        {
            SetupHost.Start(4, () =>
            {
                SetupHost.GameScreen(false);
                new GameObject("share").AddComponent<ShareSdkCall>();
                new GameObject("SDK").AddComponent<SDKCall>();
                new GameObject("text").AddComponent<TextManager>()._localizationFiles = new[] { Resources.Load<TextAsset>("Zh_CN") };
            });
            // The results popup is hidden and registered as the game-over popup, so the tally runs
            // through it.
            GameObject results = GameObject.Find("results popup");
            PopupCollection.instance.gameOverPopup = results;
            results.SetActive(false);
            GameObject popup = new GameObject("share popup");
            SetupHost.Child<UILabel>(popup.transform, "text");
            GameObject share = SetupHost.Child(popup.transform, "share button");
            // The share button reaches SharePopup through an EventDelegate naming "OnShareClick".
            share.AddComponent<UIButton>().onClick.Add(new EventDelegate(popup.AddComponent<SharePopup>(), "OnShareClick"));
            popup.SetActive(false);
            PopupCollection.instance.sharePopup = popup;
            // Eleven zeros give every stage a best of 0, so any catch count is a new best.
            UserData.hasLogined = false;
            UserData.numBestEveryStage = new int[11];

            // 12 poros caught in Summoner's Rift, where the best was 0.
            for (int i = 0; i < 12; i++)
            {
                // Both counters rise together, so both the run's catches and the stage best reach
                // 12.
                PoroManager.instance.whitePorosCaught++;
                UserData.curStageBestNum++;
            }
            // Initial save data is set before the final save data, as the assertions on the share
            // text expect.
            EndGameBehavior.instance.SetInitialSaveData();
            EndGameBehavior.instance.SetFinalSaveData();
            // Pausing and marking GameOver as the current popup is the state the results tally
            // runs in.
            SoftPauseScript.softPaused = true;
            PopupManager.instance.currentPopup = Enums.PopupType.GameOver;

            // The share popup follows the poro tally, with a screenshot taken.
            string area = Localization.Get("summonersrift button");
            Assert.True(StandIn.RunUntil(() => popup.activeSelf, 600));
            Assert.Equal(string.Format(Localization.Get("share best stage num pop content"), area, 12), popup.transform.Find("text").GetComponent<UILabel>().text);
            // "Sceenshot.png" is spelled as the game writes it; a corrected name would not be
            // found.
            string screenshot = Application.persistentDataPath + "/Sceenshot.png";
            Assert.True(File.Exists(screenshot));

            SetupHost.Click(share);
            string text = string.Format(Localization.Get("share best stage num"), area, 12);
            Assert.Contains(StandIn.log, line => line.StartsWith("UMeng share") && line.Contains(text) && line.Contains(screenshot));
            // After sharing, the popup is expected to close.
            Assert.False(popup.activeSelf);
        }
    }
}
