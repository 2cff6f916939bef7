using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The progress rules the champion, achievement and results jobs rest on: story wins unlock
    /// the champions in turn and their saved count survives a reload under the key the
    /// achievements read; Urf's boss kills count no victory; the last achievement unlocks Rusty
    /// Blitz, announced once; buying all that is sold (Rusty Blitz is not) and ghost poros in every
    /// lane complete their achievements; a run's gold adds to the saved total and, with the poros
    /// counted toward the next life, restarts on the next screen.
    /// </summary>
    public class ProgressRulesTests
    {
        static GameObject card;

        static void Cards()
        {
            GameObject panel = new GameObject("Notification Card Panel");
            card = SetupHost.Child(panel.transform, "card");
            SetupHost.Child<UISprite>(card.transform, "icon");
            SetupHost.Child<UILabel>(card.transform, "text");
            panel.AddComponent<NotificationsManager>().timeToShowCard = 0.05f;
        }

        /// <summary>The icons of the cards shown over the next frames.</summary>
        static List<string> ShownCards()
        {
            List<string> shown = new List<string>();
            for (int i = 0; i < 60; i++)
            {
                bool before = card.activeSelf;
                StandIn.Step();
                if (!before && card.activeSelf)
                {
                    shown.Add(card.transform.Find("icon").GetComponent<UISprite>().spriteName);
                }
            }
            return shown;
        }

        [Fact]
        public void StoryWinsUnlockChampionsInTurnAndTheLastAchievementUnlocksRustyBlitzOnce()
        {
            SetupHost.Start(1, Cards);
            ChampionManager champions = ChampionManager.instance;
            List<BPRAchievement> storyWins = AchievementsManager.achievements.Where(a => a.type == Enums.AchievementType.CompleteStoryModeAsCharacter).ToList();
            Assert.True(champions.CanBePurchased(Enums.PlayableChampions.PiltoverBlitz));
            Assert.False(champions.CanBePurchased(Enums.PlayableChampions.AstroNautilus));

            // A story win as Thresh, saved, then reloaded as the next screen does: Nautilus and
            // its skin open, Urf waits for a win as Nautilus; Thresh's achievement completes.
            StatisticsManager.SetStatistic(StatisticsManager.numTimesGameBeatenAsThreshKey, 1, true);
            StatisticsManager.LoadStatistics();
            Assert.True(champions.CanBePurchased(Enums.PlayableChampions.Nautilus));
            Assert.True(champions.CanBePurchased(Enums.PlayableChampions.AstroNautilus));
            Assert.False(champions.CanBePurchased(Enums.PlayableChampions.Urf));
            Assert.Equal(1, StatisticsManager.numTimesGameBeaten);
            EventManager.instance.QueueEvent(new VictoryEvent());
            Assert.Equal(new[] { storyWins[1].iconName(true) }, ShownCards());
            Assert.False(storyWins[0].completed);
            Assert.True(storyWins[1].completed);

            // Urf keeps no boss-victory counts (the map reads them for the others only): a boss he beats is counted for
            // the run and the fight goes on.
            champions.currentChampion = Enums.PlayableChampions.Urf;
            new GameObject("bosses").AddComponent<BossManager>().CheckForConsecutiveKills();
            Assert.Equal(1, BossManager.instance.numBossesDefeatedThisGame);

            // Every other achievement done: the last one, Blitz's story win, unlocks Rusty Blitz
            // and its card follows the achievement's; it is announced once, and the flag is saved.
            foreach (BPRAchievement achievement in AchievementsManager.achievements.Where(a => a != storyWins[0]))
            {
                achievement.completed = true;
            }
            Assert.False(champions.CanBePurchased(Enums.PlayableChampions.RustyBlitz));
            StatisticsManager.SetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey, 1);
            EventManager.instance.QueueEvent(new VictoryEvent());
            Assert.Equal(new[] { storyWins[0].iconName(true), "tinyportrait-rustyblitz" }, ShownCards());
            Assert.True(champions.CanBePurchased(Enums.PlayableChampions.RustyBlitz));
            champions.CheckForNotification(Enums.PlayableChampions.RustyBlitz);
            Assert.Empty(ShownCards());
            Assert.True(SaveDataManager.instance.GetBool(Constants.instance.HAS_SHOWN_NOTIFICATION_FOR_CHAMPION_KEY + "RustyBlitz", false));
        }

        [Fact]
        public void BuyingAllThatIsSoldAndGhostsInEveryLaneCompleteTheirAchievements()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            // A level whose every lane runs ghost poros (the poro prefab with ghost clips and bobbing).
            SetupHost.Register(4, () =>
            {
                StoryHost.GameScreen();
                Cards();
                Object.FindObjectOfType<LaneManager>().summonersRiftInfo.laneTypes.types[0] = Enums.SpawnableObjects.GhostPoro;
                GameObject poro = Resources.Load<GameObject>("poro");
                tk2dSpriteAnimation clips = poro.GetComponent<tk2dSpriteAnimation>();
                clips.clips = clips.clips.Select(c => new tk2dSpriteAnimationClip { name = c.name.Replace("white", "ghost"), fps = c.fps, frames = c.frames, wrapMode = c.wrapMode }).ToArray();
                poro.GetComponent<OscillatingMovementBehavior>().movementCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
            });
            TutorialSequenceBehavior.instance.hasSeenTutorial = true;
            foreach (string key in new[] { StatisticsManager.numTimesGameBeatenAsBlitzKey, StatisticsManager.numTimesGameBeatenAsThreshKey, StatisticsManager.numTimesGameBeatenAsNautilusKey })
            {
                StatisticsManager.SetStatistic(key, 1);
            }
            CurrencyManager.instance.totalGold = 100000;

            // On the setup screen: every champion and skin, Rusty Blitz locked, then Blitzcrank
            // chosen; every upgrade.
            foreach (Enums.PlayableChampions champion in System.Enum.GetValues(typeof(Enums.PlayableChampions)))
            {
                SetupHost.Click(SetupHost.Find("wrapper/" + champion));
            }
            SetupHost.Click(SetupHost.Find("wrapper/Blitzcrank"));
            GameObject popup = PopupCollection.instance.selectItemPopup;
            for (int i = 1; i < 6; i++)
            {
                SetupHost.Click(SetupHost.Find("items/" + (Enums.UpgradeNames)i));
                SetupHost.Click(popup.transform.Find("buy button").gameObject);
                SetupHost.Click(popup.transform.Find("close button").gameObject);
            }
            Assert.False(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.RustyBlitz]);
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();
            SetupHost.Click(SetupHost.Find("map window/start button"));

            // The game starts and its intro row of five ghost poros runs in.
            BPRAchievement bigSpender = AchievementsManager.achievements.Find(a => a.type == Enums.AchievementType.PurchaseAllUpgradeAndSkins);
            BPRAchievement ghosts = AchievementsManager.achievements.Find(a => a.type == Enums.AchievementType.FillScreenWithGhosts);
            Assert.True(StandIn.RunUntil(() => bigSpender.completed && ghosts.completed, 600));
        }

        [Fact]
        public void ARunsGoldAddsToTheSavedTotalAndRestartsOnTheNextScreen()
        {
            SetupHost.Start(1, () => { });
            CurrencyManager gold = CurrencyManager.instance;
            gold.totalGold = 100;

            // Gold picked up in a run, as the coins and the boss payout add it.
            gold.currentGold += 30;
            gold.currentGold += 20;
            Assert.Equal(150, gold.totalGold);
            Assert.Equal(50, gold.lifetimeGold);
            // Spending from the total (a purchase) takes no gold from the lifetime count.
            gold.totalGold -= 120;
            Assert.Equal(50, gold.lifetimeGold);
            PoroManager.instance.whitePorosCaught += 3;

            ScreenManager.instance.ChangeScreen(2, false);
            StandIn.Step();
            Assert.Equal(0, PoroManager.instance.nextLifePoros);
            Assert.Equal(0, gold.currentGold);
            Assert.Equal(30, gold.totalGold);
            gold.currentGold += 5;
            Assert.Equal(35, SaveDataManager.instance.GetInt(Constants.instance.TOTAL_GOLD_KEY, 0));
            Assert.Equal(55, SaveDataManager.instance.GetInt(Constants.instance.LIFETIME_GOLD_KEY, 0));
        }
    }
}
