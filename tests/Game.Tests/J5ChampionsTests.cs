/*
 * Drives the setup screen's champion window through its named buttons. Button finds a champion's
 * button under "wrapper" by the enum's name, and the tests set gold and beaten-game statistics
 * directly before clicking. The first test checks prices, refusals and the free choice of owned
 * champions. The second checks that the bottom bar's character button brings the champions window
 * back after the map. The third buys and chooses each of four champions in turn, starts a game
 * through the map window, checks the player, its animation controller and the grab a tap starts,
 * then goes back to the setup screen for the next.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J5: choose and buy champions with gold on the setup screen.</summary>
    public class J5ChampionsTests
    {
        private static GameObject Button(Enums.PlayableChampions champion)
        {
            // The button's object is named after the enum value, e.g. "wrapper/Thresh".
            return SetupHost.Find("wrapper/" + champion);
        }

        [Fact]
        public void BuyingAChampionWithEnoughGoldChoosesItAndShortGoldIsRefused()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            CurrencyManager.instance.totalGold = 300;
            StandIn.Step();

            // DefinitelyNotBlitz costs 200: bought, chosen and saved.
            SetupHost.Click(Button(Enums.PlayableChampions.DefinitelyNotBlitz));
            // 300 gold minus the 200 price leaves 100, which the total gold label must also show.
            Assert.Equal(100, CurrencyManager.instance.totalGold);
            Assert.Equal(Enums.PlayableChampions.DefinitelyNotBlitz, ChampionManager.instance.currentChampion);
            Assert.True(SaveDataManager.instance.GetBool(Constants.instance.HAS_PURCHASED_CHAMPION_KEY + "DefinitelyNotBlitz", false));
            // The chosen champion's frame switches to the highlighted sprite.
            Assert.Equal("champion-frame-highlighted", Button(Enums.PlayableChampions.DefinitelyNotBlitz).transform.Find("frame").GetComponent<UISprite>().spriteName);
            Assert.Equal("100", GameObject.Find("total gold").GetComponent<UILabel>().text);

            // GoalkeeperBlitz costs 300: refused. Thresh is locked until the story is beaten as Blitz.
            SetupHost.Click(Button(Enums.PlayableChampions.GoalkeeperBlitz));
            // Gold is raised only after the 300-gold refusal, so the Thresh click that follows can
            // fail only because of its lock, not its price.
            CurrencyManager.instance.totalGold = 5000;
            Assert.True(Button(Enums.PlayableChampions.Thresh).transform.Find("lock").gameObject.activeSelf);
            SetupHost.Click(Button(Enums.PlayableChampions.Thresh));
            // Neither refused click spent gold or changed the chosen champion.
            Assert.Equal(5000, CurrencyManager.instance.totalGold);
            Assert.False(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.GoalkeeperBlitz]);
            Assert.Equal(Enums.PlayableChampions.DefinitelyNotBlitz, ChampionManager.instance.currentChampion);

            // Owned champions are chosen for free.
            SetupHost.Click(Button(Enums.PlayableChampions.Blitzcrank));
            Assert.Equal(Enums.PlayableChampions.Blitzcrank, ChampionManager.instance.currentChampion);
            Assert.Equal(5000, CurrencyManager.instance.totalGold);
        }

        [Fact]
        public void BottomBarCharacterButtonLeavesTheMapAndCentresOnTheChampionsWindow()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            // One game beaten as Blitz lifts Thresh's lock, so with 1000 gold the click buys and
            // chooses him.
            StatisticsManager.SetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey, 1);
            CurrencyManager.instance.totalGold = 1000;
            SetupHost.Click(Button(Enums.PlayableChampions.Thresh));
            Assert.Equal(Enums.PlayableChampions.Thresh, ChampionManager.instance.currentChampion);

            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();
            // GameObject.Find skips inactive objects, so a null result means the map has hidden
            // the champions window.
            Assert.Null(GameObject.Find("wrapper"));

            SetupHost.Click(GameObject.Find("character button"));
            StandIn.Run(60);
            Assert.NotNull(GameObject.Find("wrapper"));
            // After 60 frames the wrapper must rest at x = -400, to within 3 decimal places.
            Assert.Equal(-400f, GameObject.Find("wrapper").transform.localPosition.x, 3);
        }
            [Fact]
        public void EachChampionChosenOnTheSetupScreenRunsInTheGameAndATapStartsItsOwnGrab()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            // Scene 3 is registered as well as started, so returning from the game rebuilds the
            // setup screen for the next champion.
            SetupHost.Register(3, SetupHost.SetupScreen);
            SetupHost.Register(4, PlayHost.GameScreen);
            TutorialSequenceBehavior.instance.hasSeenTutorial = true;
            // With these three beaten-game statistics and 10000 gold, every champion in the table
            // below can be bought and chosen.
            foreach (string key in new[] { StatisticsManager.numTimesGameBeatenAsBlitzKey, StatisticsManager.numTimesGameBeatenAsThreshKey, StatisticsManager.numTimesGameBeatenAsNautilusKey })
            {
                StatisticsManager.SetStatistic(key, 1, true);
            }
            CurrencyManager.instance.totalGold = 10000;

            // Maps each champion to the animation controller type its player must carry in the
            // game.
            var controllers = new System.Collections.Generic.Dictionary<Enums.PlayableChampions, System.Type>
            {
                { Enums.PlayableChampions.Blitzcrank, typeof(BlitzcrankAnimationController) },
                { Enums.PlayableChampions.Thresh, typeof(ThreshAnimationController) },
                { Enums.PlayableChampions.Nautilus, typeof(NautilusAnimationController) },
                { Enums.PlayableChampions.Urf, typeof(UrfAnimationController) },
            };
            foreach (var champion in controllers)
            {
                SetupHost.Click(Button(champion.Key));
                SetupHost.Click(SetupHost.Find("character windows/map button"));
                StandIn.Step();
                SetupHost.Click(SetupHost.Find("map window/start button"));
                Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4 && !ScreenManager.instance.isChangingScreens, 600));
                Transform player = ChampionManager.instance.playerTransform;
                // The player object is named after the champion in lower case, e.g. Thresh gives
                // "thresh".
                Assert.Equal(champion.Key.ToString().ToLower(), player.name);
                Assert.IsType(champion.Value, PlayerAnimationController.instance);

                // Once the intro hands over the controls, a tap on a press area throws the grab (Urf flips his spatula).
                Assert.True(StandIn.RunUntil(() => IntroSequenceBehavior.instance.canGrab, 120));
                // A one-frame press counts as a tap, which starts the grab rather than moving the
                // player.
                StoryHost.Press(StoryHost.lower, 1);
                tk2dSpriteAnimator rightArm = player.Find("sprites/right arm").GetComponent<tk2dSpriteAnimator>();
                if (champion.Key == Enums.PlayableChampions.Urf)
                {
                    Assert.Equal("flip_right_arm", rightArm.CurrentClip.name);
                    Assert.True(player.Find("flip hit box").GetComponent<BoxCollider>().enabled);
                }
                else
                {
                    Assert.Equal("grab_right_arm", rightArm.CurrentClip.name);
                    Assert.True(player.Find("grab").GetComponent<GrabExpandBehavior>().enabled);
                }

                // Going back to the setup screen lets the loop's next iteration start from the
                // champions window again.
                ScreenManager.instance.ChangeScreen(Constants.instance.SETUP_SCREEN_INDEX, true, true);
                Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && !ScreenManager.instance.isChangingScreens, 600));
            }
        }
    }
}
