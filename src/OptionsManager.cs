/// <summary>
/// The player's settings. Each setter applies the setting at once and saves it; SaveDataManager's
/// LoadSaveData sets them back from the saved values at start. Turning music off stops it and
/// mutes what plays later, turning it on plays the current track again; turning sounds off stops
/// the effects playing and mutes the later ones.
/// </summary>
public static class OptionsManager
{
    /// <summary>
    /// The language of a player who never chose one: the game ships for Chinese players.
    /// </summary>
    public const string defaultLanguage = "zh_CN";

    private static bool mMusicEnabled = true;
    private static bool mSoundsEnabled = true;
    private static string mLanguage = defaultLanguage;

    public static bool musicEnabled
    {
        get { return mMusicEnabled; }
        set
        {
            if (value != mMusicEnabled)
            {
                if (value)
                {
                    BPRSoundManager.instance.PlayCurrentMusic();
                }
                else
                {
                    BPRSoundManager.instance.StopAllMusic();
                }
            }
            mMusicEnabled = value;
            SoundManager.MuteMusic(!value);
            SaveDataManager.instance.SetBool(Constants.instance.MUSIC_ENABLED_KEY, value, true);
        }
    }

    public static bool soundsEnabled
    {
        get { return mSoundsEnabled; }
        set
        {
            if (!value)
            {
                BPRSoundManager.instance.StopAllSFX();
            }
            mSoundsEnabled = value;
            SoundManager.MuteSFX(!value);
            SaveDataManager.instance.SetBool(Constants.instance.SOUNDS_ENABLED_KEY, value, true);
        }
    }

    /// <summary>
    /// A language code such as "zh_CN" or "en_US" (the names of the language buttons). It is
    /// NGUI's language too; the voice lines follow it (BPRSoundManager).
    /// </summary>
    public static string language
    {
        get { return mLanguage; }
        set
        {
            mLanguage = value;
            Localization.language = value;
            SaveDataManager.instance.SetString(Constants.instance.LANGUAGE_KEY, value, true);
        }
    }

    public static bool IsLanguageChinese
    {
        get { return mLanguage == "zh_CN"; }
    }
}
