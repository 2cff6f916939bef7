/// <summary>
/// The debug panel's switches, and its reset of the saved progress.
/// </summary>
public static class DebugData
{
	public static bool SkipToBoss { get; set; }
	public static bool AreLevelsUnlocked { get; set; }
	public static bool AreChampsUnlocked { get; set; }
	public static bool AreItemsUnlocked { get; set; }

	/// <summary>
	/// Wipes the save as the options' reset does, keeping the music and sound settings.
	/// </summary>
	public static void ResetData()
	{
		bool music = OptionsManager.musicEnabled;
		bool sounds = OptionsManager.soundsEnabled;
		SaveDataManager.instance.DeleteAll();

		AchievementsManager.ResetAchievements();

		SaveDataManager.instance.LoadSaveData(music, sounds);
		StatisticsManager.InitializeStatistics();
		OptionsManager.musicEnabled = music;
		OptionsManager.soundsEnabled = sounds;
	}
}
