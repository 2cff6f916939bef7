using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J7: choose the area on the setup screen's map; an area opens once its boss is beaten.</summary>
    public class J7MapTests
    {
        [Fact]
        public void ChooseAnAreaOnTheMapAndStartTheRunThere()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();

            // Piltover (Jinx's area) is always open.
            GameObject piltover = GameObject.Find("Piltover");
            SetupHost.Click(piltover);
            Assert.Equal(Enums.BackgroundAreas.Piltover, StartingGameInfoManager.startingBackground);
            Assert.Equal(Enums.BossType.Jinx, StartingGameInfoManager.startingNextBoss);
            Assert.Equal("map-frame-highlighted", piltover.transform.Find("frame").GetComponent<UISprite>().spriteName);
            Assert.Equal("map-frame", GameObject.Find("SummonersRift").transform.Find("frame").GetComponent<UISprite>().spriteName);

            SetupHost.Click(SetupHost.Find("map window/start button"));
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4, 600));
            Assert.Equal(Enums.BackgroundAreas.Piltover, StartingGameInfoManager.startingBackground);
        }

        [Fact]
        public void ALockedAreaStaysLockedUntilItsBossIsBeaten()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();

            SetupHost.Click(GameObject.Find("Freljord"));
            Assert.Equal(Enums.BackgroundAreas.SummonersRift, StartingGameInfoManager.startingBackground);
            Assert.Equal(Enums.SecondaryPopupType.ConfirmMessage, PopupManager.instance.currentSecondaryPopup);
            Assert.Equal("map-portrait-veigar", GameObject.Find("Freljord").transform.Find("portrait").GetComponent<UISprite>().spriteName);

            // Lissandra beaten as Blitz: the map shows Freljord open the next time it opens.
            StatisticsManager.SetStatistic("numLissandraVictoriesAsBlitz", 1);
            SetupHost.Click(SetupHost.Find("map window/back button"));
            StandIn.Step();
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();
            SetupHost.Click(GameObject.Find("Freljord"));
            Assert.Equal(Enums.BackgroundAreas.Freljord, StartingGameInfoManager.startingBackground);
            Assert.Equal(Enums.BossType.Lissandra, StartingGameInfoManager.startingNextBoss);
        }
    }
}
