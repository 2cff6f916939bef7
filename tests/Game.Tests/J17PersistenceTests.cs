/*
 * Checks that state written in one run is read back after a restart. Restart resets StandIn and
 * starts the first scene, and the managers load the save on their first frame. The test points the
 * save directory at a fresh temporary folder. It changes gold, a champion purchase, the current
 * champion, an upgrade slot, the high score, a statistic, a sound option and an achievement, then
 * saves, restarts over the same folder, and asserts each value along with several defaults it
 * never touched.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J17: progress, gold, statistics, settings and achievements survive a restart.</summary>
    public class J17PersistenceTests
    {
        [Fact]
        public void ProgressWrittenInOneRunIsReadBackAfterARestart()
        {
            // A random folder name gives each run an empty save directory. The path is set only
            // once, so the second Restart reads what the first run wrote.
            StandIn.persistentDataPath = Path.Combine(Path.GetTempPath(), "j17-" + Path.GetRandomFileName());
            Restart();
            BPRAchievement achievement = AchievementsManager.achievements[0];
            Assert.False(achievement.completed);

            CurrencyManager.instance.currentGold = 120;
            ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Thresh] = true;
            // Purchase flags are saved explicitly here; the remaining values rely on
            // SaveDataManager.Save below.
            ChampionManager.instance.SaveHasPurchasedVariables();
            ChampionManager.instance.currentChampion = Enums.PlayableChampions.Thresh;
            UpgradeManager.instance.upgradeOne = Enums.UpgradeNames.VoidStaff;
            PoroManager.instance.highScore = 77;
            StatisticsManager.IncrementStatistic(StatisticsManager.numWhitePorosCaughtKey, true);
            OptionsManager.soundsEnabled = false;
            AchievementsManager.MarkAchievementCompleted(achievement, false);
            // Achievements are also saved through their own call before the general save.
            AchievementsManager.SaveAchievements();
            // The player leaves the game: GameManager saves on losing focus.
            SaveDataManager.instance.Save();

            // A new process over the same saved data.
            Restart();

            Assert.Equal(120, CurrencyManager.instance.totalGold);
            // The 120 current gold comes back as both the total and the lifetime gold.
            Assert.Equal(120, CurrencyManager.instance.lifetimeGold);
            Assert.True(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Thresh]);
            // Blitzcrank was never bought in this test but is expected to be owned, while Urf is
            // not.
            Assert.True(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Blitzcrank]);
            Assert.False(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Urf]);
            Assert.Equal(Enums.PlayableChampions.Thresh, ChampionManager.instance.currentChampion);
            Assert.Equal(Enums.UpgradeNames.VoidStaff, UpgradeManager.instance.upgradeOne);
            Assert.Equal(Enums.UpgradeNames.None, UpgradeManager.instance.upgradeTwo);
            Assert.Equal(77, PoroManager.instance.highScore);
            Assert.Equal(1, StatisticsManager.GetStatistic(StatisticsManager.numWhitePorosCaughtKey));
            Assert.False(OptionsManager.soundsEnabled);
            // Only sounds were turned off, so music keeps its default of true after the restart.
            Assert.True(OptionsManager.musicEnabled);
            Assert.True(AchievementsManager.achievements[0].completed);
            // Only the first achievement was completed, so the second must still read as open.
            Assert.False(AchievementsManager.achievements[1].completed);
        }

        // The game starting on its first scene, whose universal managers load the save on their first frame.
        private static void Restart()
        {
            StandIn.Reset();
            Scenes.Start();
            StandIn.Step();
        }
    }
}
