using UnityEngine;

/// <summary>
/// Everything the game keeps between runs goes through here, into PlayerPrefs, each value as it
/// is. Set writes the value; Save (or a Set with saveNow) stores what was written. LoadSaveData
/// hands the stored values to the managers that hold them while the game runs.
/// </summary>
public class SaveDataManager : MonoBehaviour
{
    private static SaveDataManager mInstance;
    public static SaveDataManager instance { get { return mInstance; } }

    // The managers' starting (Inspector) flags, the values a key that was never saved stands for.
    private bool[] startingPurchasedChampions;
    private bool[] startingShownChampionNotifications;
    private bool[] startingPerfectRuns;
    private bool[] startingPurchasedUpgrades;

    void Awake()
    {
        mInstance = this;
    }

    public bool hasSeenIntroComic
    {
        get { return GetBool(Constants.instance.HAS_SEEN_INTRO_COMIC_KEY, false); }
    }

    // The last flag of the setters and getters is true only for the endless high score; every
    // value is kept the same way whatever it says.

    public void SetInt(string key, int value, bool saveNow = false, bool isHighScore = false)
    {
        PlayerPrefs.SetInt(key, value);
        if (saveNow)
        {
            Save();
        }
    }

    public int GetInt(string key, int defaultValue, bool isHighScore = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetBool(string key, bool value, bool saveNow = false, bool isHighScore = false)
    {
        SetInt(key, value ? 1 : 0, saveNow);
    }

    public bool GetBool(string key, bool defaultValue, bool isHighScore = false)
    {
        return GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void SetString(string key, string value, bool saveNow = false, bool isHighScore = false)
    {
        PlayerPrefs.SetString(key, value);
        if (saveNow)
        {
            Save();
        }
    }

    public string GetString(string key, string defaultValue, bool isHighScore = false)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    /// <summary>
    /// Enums are kept by member name, so a stored value survives members being added or
    /// reordered; a name the enum no longer has reads back as the default.
    /// </summary>
    public void SetEnumType<T>(string key, T value, bool saveNow, bool isHighScore)
    {
        SetString(key, value.ToString(), saveNow);
    }

    public T GetEnumType<T>(string key, T defaultValue, bool isHighScore)
    {
        string name = GetString(key, string.Empty);
        if (System.Enum.IsDefined(typeof(T), name))
        {
            return (T)System.Enum.Parse(typeof(T), name);
        }
        return defaultValue;
    }

    public void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads every stored value back into the managers that hold it: settings (music and sounds
    /// default to the arguments), champions, upgrades, high score, gold, player and stage records,
    /// statistics and achievements. A key never saved gives the value a new player starts with, so
    /// after DeleteAll this resets the managers too.
    /// </summary>
    public void LoadSaveData(bool musicEnabled, bool soundsEnabled)
    {
        Constants constants = Constants.instance;

        OptionsManager.musicEnabled = GetBool(constants.MUSIC_ENABLED_KEY, musicEnabled);
        OptionsManager.soundsEnabled = GetBool(constants.SOUNDS_ENABLED_KEY, soundsEnabled);
        OptionsManager.language = GetString(constants.LANGUAGE_KEY, OptionsManager.defaultLanguage);

        ChampionManager champions = ChampionManager.instance;
        if (startingPurchasedChampions == null)
        {
            startingPurchasedChampions = (bool[])champions.hasPurchasedChampion.Clone();
            startingShownChampionNotifications = (bool[])champions.hasShownNotificationForChampion.Clone();
            startingPerfectRuns = (bool[])champions.hasHadPerfectRunWithChampion.Clone();
            startingPurchasedUpgrades = (bool[])UpgradeManager.instance.hasPurchasedUpgrade.Clone();
        }
        champions.currentChampion = GetEnumType<Enums.PlayableChampions>(constants.CURRENT_CHAMPION_KEY, default(Enums.PlayableChampions), false);
        for (int i = 0; i < champions.hasPurchasedChampion.Length; i++)
        {
            champions.hasPurchasedChampion[i] = GetBool(constants.HAS_PURCHASED_CHAMPION_KEY + ((Enums.PlayableChampions)i).ToString(), startingPurchasedChampions[i]);
        }
        for (int i = 0; i < champions.hasShownNotificationForChampion.Length; i++)
        {
            champions.hasShownNotificationForChampion[i] = GetBool(constants.HAS_SHOWN_NOTIFICATION_FOR_CHAMPION_KEY + ((Enums.PlayableChampions)i).ToString(), startingShownChampionNotifications[i]);
        }
        for (int i = 0; i < champions.hasHadPerfectRunWithChampion.Length; i++)
        {
            champions.hasHadPerfectRunWithChampion[i] = GetBool(constants.HAS_HAD_PERFECT_RUN_WITH_CHAMPION_KEY + ((Enums.PlayableChampions)i).ToString(), startingPerfectRuns[i]);
        }
        champions.hasPlayedAsThresh = GetBool(constants.HAS_PLAYED_AS_THRESH_KEY, false);
        champions.hasPlayedAsNautilus = GetBool(constants.HAS_PLAYED_AS_NAUTILUS_KEY, false);
        champions.hasPlayedAsUrf = GetBool(constants.HAS_PLAYED_AS_URF_KEY, false);

        UpgradeManager upgrades = UpgradeManager.instance;
        upgrades.upgradeOne = GetEnumType<Enums.UpgradeNames>(constants.UPGRADE_ONE_KEY, Enums.UpgradeNames.None, false);
        upgrades.upgradeTwo = GetEnumType<Enums.UpgradeNames>(constants.UPGRADE_TWO_KEY, Enums.UpgradeNames.None, false);
        for (int i = 0; i < upgrades.hasPurchasedUpgrade.Length; i++)
        {
            upgrades.hasPurchasedUpgrade[i] = GetBool(constants.HAS_PURCHASED_UPGRADE_KEY + i, startingPurchasedUpgrades[i]);
        }
        upgrades.hasShownResultsScreenCallout = GetBool(constants.HAS_SHOWN_RESULTS_SCREEN_CALLOUT_KEY, false);

        PoroManager.instance.highScore = GetInt(constants.HIGH_SCORE_KEY, 0);

        CurrencyManager.instance.totalGold = GetInt(constants.TOTAL_GOLD_KEY, 0);
        CurrencyManager.instance.SetLifetimeGold(GetInt(constants.LIFETIME_GOLD_KEY, 0));

        UserData.nickname = GetString(ConstData.SELTENOR_USER_NAME, string.Empty);
        UserData.id = GetInt(ConstData.SELTENOR_USER_ID, 0);
        // No description is sent to the server until the player has one.
        if (PlayerPrefs.HasKey(ConstData.SELTENOR_USER_DESCRIPTION))
        {
            UserData.description = GetString(ConstData.SELTENOR_USER_DESCRIPTION, string.Empty);
        }
        UserData.rankGame = GetInt(ConstData.SELTENOR_USER_RANK_GAME, 0);
        UserData.rankInfinite = GetInt(ConstData.SELTENOR_USER_RANK_INFINITE, 0);
        UserData.bServerNameInit = GetBool(ConstData.SELTENOR_USER_NAME_SERVER_INIT, false);
        for (int i = 0; i < UserData.numBestEveryStage.Length; i++)
        {
            UserData.numBestEveryStage[i] = GetInt("seltenor-" + ((Enums.BackgroundAreas)i).ToString(), 0);
        }

        StatisticsManager.LoadStatistics();
        AchievementsManager.LoadAchievements();

        Save();
    }
}
