using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The universal managers that keep the player's progress, as the preloader has them.</summary>
    internal static class SaveManagers
    {
        public static GameObject Build()
        {
            GameObject managers = null;
            StandIn.Build(() =>
            {
                // Awake order is creation order: the screen manager comes first, as the others read it.
                GameObject screens = new GameObject("_ScreenAndPopupManager");
                screens.AddComponent<ScreenManager>();
                screens.AddComponent<ShowPopupsBehavior>();
                screens.AddComponent<PopupManager>();
                managers = new GameObject("_UniversalManagers");
                managers.AddComponent<SoftPauseScript>();
                managers.AddComponent<Constants>();
                managers.AddComponent<EventManager>();
                managers.AddComponent<SaveDataManager>();
                managers.AddComponent<SocialGamingManager>();
                managers.AddComponent<BPRSoundManager>();
                ChampionManager champions = managers.AddComponent<ChampionManager>();
                champions.hasPurchasedChampion = new bool[11];
                champions.hasPurchasedChampion[0] = true;
                champions.hasShownNotificationForChampion = new bool[11];
                champions.hasHadPerfectRunWithChampion = new bool[11];
                UpgradeManager upgrades = managers.AddComponent<UpgradeManager>();
                upgrades.hasPurchasedUpgrade = new bool[6];
                upgrades.upgradePrices = new int[6];
                managers.AddComponent<CurrencyManager>();
                managers.AddComponent<PoroManager>();
                managers.AddComponent<StatisticsManager>();
            });
            BPRSoundManager.instance.InitializeDictionaries();
            SaveDataManager.instance.LoadSaveData(true, true);
            return managers;
        }

        public static string NewSaveFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "screens-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    /// <summary>J17: progress, gold, statistics, settings and achievements survive a restart.</summary>
    public class J17PersistenceTests
    {
        [Fact]
        public void ProgressWrittenInOneRunIsReadBackAfterARestart()
        {
            StandIn.persistentDataPath = SaveManagers.NewSaveFolder();
            StandIn.Reset();
            SaveManagers.Build();
            BPRAchievement achievement = AchievementsManager.achievements[0];
            Assert.False(achievement.completed);

            CurrencyManager.instance.currentGold = 120;
            ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Thresh] = true;
            ChampionManager.instance.SaveHasPurchasedVariables();
            ChampionManager.instance.currentChampion = Enums.PlayableChampions.Thresh;
            UpgradeManager.instance.upgradeOne = Enums.UpgradeNames.VoidStaff;
            PoroManager.instance.highScore = 77;
            StatisticsManager.IncrementStatistic(StatisticsManager.numWhitePorosCaughtKey, true);
            OptionsManager.soundsEnabled = false;
            AchievementsManager.MarkAchievementCompleted(achievement, false);
            AchievementsManager.SaveAchievements();
            // The player leaves the game: GameManager saves on losing focus.
            SaveDataManager.instance.Save();

            // A new process over the same saved data.
            StandIn.Reset();
            StatisticsManager.InitializeStatistics();
            SaveManagers.Build();

            Assert.Equal(120, CurrencyManager.instance.totalGold);
            Assert.Equal(120, CurrencyManager.instance.lifetimeGold);
            Assert.True(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Thresh]);
            Assert.True(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Blitzcrank]);
            Assert.False(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Urf]);
            Assert.Equal(Enums.PlayableChampions.Thresh, ChampionManager.instance.currentChampion);
            Assert.Equal(Enums.UpgradeNames.VoidStaff, UpgradeManager.instance.upgradeOne);
            Assert.Equal(Enums.UpgradeNames.None, UpgradeManager.instance.upgradeTwo);
            Assert.Equal(77, PoroManager.instance.highScore);
            Assert.Equal(1, StatisticsManager.GetStatistic(StatisticsManager.numWhitePorosCaughtKey));
            Assert.False(OptionsManager.soundsEnabled);
            Assert.True(OptionsManager.musicEnabled);
            Assert.True(AchievementsManager.achievements[0].completed);
            Assert.False(AchievementsManager.achievements[1].completed);
        }
    }
}
