/*
 * Tests the setup screen's area map: OpenMap opens it, and each test clicks area buttons and reads
 * which area and boss StartingGameInfoManager holds. The first test checks that a fresh save has
 * Summoner's Rift open against Singed, Piltover locked behind a confirm popup, and that the start
 * button loads level 4 keeping that area. The second walks every area in enum order, recording a
 * Blitzcrank win over each area's boss before returning to the map, so each pass should open one
 * more area.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J7: choose the area on the setup screen's map; areas open in story order, one per boss beaten.</summary>
    public class J7MapTests
    {
        // The story: each area, in the order a run moves through them, and the boss met there.
        static readonly Enums.BossType[] Story = { Enums.BossType.Singed, Enums.BossType.Jinx, Enums.BossType.Lulu, Enums.BossType.Lissandra,
            Enums.BossType.Veigar, Enums.BossType.Gangplank, Enums.BossType.Twitch, Enums.BossType.VelKoz, Enums.BossType.Annie,
            Enums.BossType.Katarina, Enums.BossType.BaronNashor };

        /// <summary>
        /// Clicks the map button found by path, then lets one frame pass before any area button is
        /// clicked.
        /// </summary>
        static void OpenMap()
        {
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();
        }

        [Fact]
        public void ANewPlayerStartsFromSummonersRift()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            OpenMap();

            // Summoner's Rift is open and picked, against Singed; Piltover is locked, showing Jinx, who is met there.
            GameObject rift = GameObject.Find("SummonersRift");
            SetupHost.Click(rift);
            // An open area raises no secondary popup, while the locked Piltover click below raises
            // a confirm message.
            Assert.Equal(Enums.SecondaryPopupType.None, PopupManager.instance.currentSecondaryPopup);
            Assert.Equal("map-portrait-summonersrift", rift.transform.Find("portrait").GetComponent<UISprite>().spriteName);
            Assert.Equal(Enums.BackgroundAreas.SummonersRift, StartingGameInfoManager.startingBackground);
            Assert.Equal(Enums.BossType.Singed, StartingGameInfoManager.startingNextBoss);
            GameObject piltover = GameObject.Find("Piltover");
            SetupHost.Click(piltover);
            Assert.Equal(Enums.SecondaryPopupType.ConfirmMessage, PopupManager.instance.currentSecondaryPopup);
            Assert.Equal("map-portrait-jinx", piltover.transform.Find("portrait").GetComponent<UISprite>().spriteName);
            Assert.Equal("map-frame-highlighted", rift.transform.Find("frame").GetComponent<UISprite>().spriteName);
            Assert.Equal("map-frame", piltover.transform.Find("frame").GetComponent<UISprite>().spriteName);

            SetupHost.Click(SetupHost.Find("map window/start button"));
            // Steps frames until level 4 is loaded, failing after 600 steps.
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4, 600));
            Assert.Equal(Enums.BackgroundAreas.SummonersRift, StartingGameInfoManager.startingBackground);
        }

        [Fact]
        public void EachBossBeatenWithTheChampionOpensTheNextArea()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            // Areas come in enum declaration order, and Story[i] is read for each one, so Story
            // must list each area's boss in that same order and at least as many entries, or the
            // index runs past it.
            var areas = (Enums.BackgroundAreas[])System.Enum.GetValues(typeof(Enums.BackgroundAreas));
            // A win with another champion opens nothing for Blitzcrank.
            StatisticsManager.SetStatistic("numSingedVictoriesAsThresh", 1);
            for (int i = 0; i < areas.Length; i++)
            {
                OpenMap();
                SetupHost.Click(GameObject.Find(areas[i].ToString()));
                Assert.Equal(areas[i], StartingGameInfoManager.startingBackground);
                Assert.Equal(Story[i], StartingGameInfoManager.startingNextBoss);
                // The last area has no next area to check.
                if (i + 1 < areas.Length)
                {
                    GameObject next = GameObject.Find(areas[i + 1].ToString());
                    // For example, at i = 0 the next area is areas[1] and its portrait must read
                    // "map-portrait-jinx".
                    Assert.Equal("map-portrait-" + Story[i + 1].ToString().ToLower(), next.transform.Find("portrait").GetComponent<UISprite>().spriteName);
                    SetupHost.Click(next);
                    // The next area is still locked, so the click leaves the pick at areas[i].
                    Assert.Equal(areas[i], StartingGameInfoManager.startingBackground);
                }
                // The boss met here is beaten as Blitzcrank.
                StatisticsManager.SetStatistic("num" + Story[i] + "VictoriesAsBlitz", 1);
                // Closes the map and steps a frame, so the next pass reopens it with the new win
                // counted.
                SetupHost.Click(SetupHost.Find("map window/back button"));
                StandIn.Step();
            }
        }
    }
}
