/*
 * Plays music and sound effects by name, loading each clip from Resources on first use, caching it
 * in one of two dictionaries and handing playback to the static SoundManager. One instance
 * registers itself in Awake. Setup runs there on the very first non-preloader screen, and
 * otherwise after each level load. Setup clears both caches, picks up the main camera and starts
 * game or menu music for the new screen. currentMusicTrack holds the last requested track; it
 * decides whether menu music restarts and what PlayCurrentMusic resumes. Sounds tied to a world
 * position play only when that position is horizontally near the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class BPRSoundManager : MonoBehaviour 
{
    /// <summary>
    /// Every Awake overwrites this, so with more than one instance the last one to wake is what
    /// instance returns.
    /// </summary>
    private static BPRSoundManager mInstance = null;
    public static BPRSoundManager instance { get { return mInstance; } }

    public float fadeTime;
    
    public int version;
    [HideInInspector]
    public bool hasLoadedAssets = false;
    private int currentBundleIndex = 0;

    /// <summary>
    /// Name-to-clip caches filled lazily by PlayMusic and PlaySound. InitializeDictionaries
    /// replaces them with empty dictionaries, so they must exist before either play method is
    /// called.
    /// </summary>
    public Dictionary<string, AudioClip> musicList;
    public Dictionary<string, AudioClip> soundList;
    /// <summary>
    /// Read by FinishInitialization and OnMenuIntroFinished to decide what plays next, and by
    /// PlayCurrentMusic to resume.
    /// </summary>
    [HideInInspector]
    public string currentMusicTrack;

    private WWW www;

    /// <summary>
    /// PlayGameMusic flips this before choosing a track, so game music alternates between the main
    /// and alternate themes across calls.
    /// </summary>
    private bool shouldPlayAltMusic;
    /// <summary>
    /// Cached from Camera.main in FinishInitialization and read by the range check in PlaySound. It
    /// is null if no main camera existed at that moment.
    /// </summary>
    private Transform cameraTransform;
    /// <summary>
    /// The SoundManager's own transform; StopSound and SoundIsPlaying search its children for
    /// playing sources by name.
    /// </summary>
    private Transform soundManagerTransform;

    /// <summary>
    /// Used only when LoadClipForName builds a localized path. Any language code not listed below
    /// passes through unchanged, so a folder with that code must exist under Audio/Sounds/Localized
    /// or the load returns null.
    /// </summary>
    private string voiceoverLanguage
    {
        get
        {
            string fullLanguage = OptionsManager.language;

            //We don't have voiceovers in these languages yet, so default to English
            if ((fullLanguage == "id_ID")
                 || (fullLanguage == "ms_MY")
                 || (fullLanguage == "th_TH")
                 || (fullLanguage == "vn_VN")
                 || (fullLanguage == "zh_TW"))
            {
                // For example, "th_TH" becomes "en_US", so localized clips load from
                // Audio/Sounds/Localized/en_US/.
                fullLanguage = "en_US";
            }

            return fullLanguage;
        }
    }

    void Awake()
    {
        mInstance = this;
        // Random.Range with integer bounds returns 0 or 1, so this is a coin flip. It only sets
        // the starting point of the alternation done in PlayGameMusic.
        shouldPlayAltMusic = Random.Range(0, 2) < 1;

        // Sets up at once only on the very first screen (no previous level), and only when that
        // screen is not the preloader. Every other case waits for OnLevelWasLoaded.
        // ScreenManager.instance and Constants.instance must already be assigned when this runs.
        if (ScreenManager.instance.previousLevelIndex < 0 && ScreenManager.instance.currentLevelIndex != Constants.instance.PRELOADER_SCREEN_INDEX)
        {
            FinishInitialization();
        }

        // Assigned after FinishInitialization, which does not read it; SoundManager.Instance must
        // already exist here.
        soundManagerTransform = SoundManager.Instance.transform;
    }

    /// <summary>
    /// Unity calls this after each scene load, so the caches are rebuilt and the music is
    /// re-evaluated for every new screen.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        FinishInitialization();
    }

    void FinishInitialization()
    {
        // Dropping the caches means each clip is fetched from Resources again the first time it is
        // requested after a level change.
        InitializeDictionaries();

        // Camera.main is null when no camera is tagged MainCamera. PlaySound reads cameraTransform
        // only when a source transform is passed.
        if (Camera.main != null)
        {
            cameraTransform = Camera.main.transform;
        }
        else
        {
            cameraTransform = null;
        }

        // The game screen always starts game music and toggles the alternate-theme flag. Any other
        // screen starts the menu intro unless the menu intro or the menu theme is already current,
        // so moving between menu screens does not restart the music.
        if (ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX)
        {
            PlayGameMusic(true, 0f);
        }
        else if (currentMusicTrack != Constants.instance.MENU_INTRO_MUSIC && currentMusicTrack != Constants.instance.MENU_THEME_MUSIC)
        {
            // OnMenuIntroFinished is registered as the callback that moves on to the looping menu
            // theme once the intro, which does not loop, is done.
            PlayMusic(Constants.instance.MENU_INTRO_MUSIC, ProperMusicVolume(), 0f, false, OnMenuIntroFinished);
        }
    }

    /// <summary>
    /// Public, so callers can also drop every cached clip outside a level load.
    /// </summary>
    public void InitializeDictionaries()
    {
        musicList = new Dictionary<string, AudioClip>();
        soundList = new Dictionary<string, AudioClip>();
    }

    //PLAY MUSIC
    public void PlayMusic(string name, float volume = 0, float crossfadeTime = 0, bool overrideCurrentPlay = false, SoundManager.SongCallBack OnFinished = null)
    {
        // Looks the clip up in the cache and, on a miss, loads it from Audio/Music and stores it.
        // If the clip is missing, it logs an error and pauses the editor through Debug.Break.
        if (!musicList.ContainsKey(name))
        {
            AudioClip music = LoadClipForName(true, name, false);

            if (music != null)
            {
                musicList.Add(name, music);
            }
            else
            {
                Debug.LogError("ERROR! Music clip \"" + name + "\" not found!!");
                Debug.Break();
            }
        }

        AudioClip clip = musicList[name];

        if (clip != null)
        {
            // Playback restarts only when a different clip is requested or the caller forces it.
            // Asking for the song already playing only applies the volume.
            if (SoundManager.GetCurrentSong() != clip || overrideCurrentPlay)
            {
                // Only these four themes loop; intros and stingers play once.
                bool shouldLoop = name == Constants.instance.MAIN_THEME_MUSIC 
                                  || name == Constants.instance.BOSS_THEME_MUSIC
                                  || name == Constants.instance.ALT_MAIN_THEME_MUSIC
                                  || name == Constants.instance.MENU_THEME_MUSIC;
                SoundManager.ClearMusicTracks();
                // The crossfade never goes below 0.05 seconds, so a requested 0 becomes 0.05.
                SoundManager.SetCrossDuration(Mathf.Max(crossfadeTime, .05f));
                SoundManager.Play(clip, shouldLoop, OnFinished);
            }

            // A volume of 0, the default, leaves the music volume as it was instead of muting it.
            if (volume != 0)
            {
                SoundManager.SetVolumeMusic(volume);
            }
        }

        // Updated on every call, including when the requested track was already playing and
        // nothing restarted.
        currentMusicTrack = name;
    }

    public void PlayCurrentMusic(float volume = -1.0f)
    {
        // Null or empty falls back to the main theme, which is then stored as the current track by
        // PlayMusic.
        if (currentMusicTrack == null || currentMusicTrack == string.Empty)
        {
            currentMusicTrack = Constants.instance.MAIN_THEME_MUSIC;
        }

        // Any negative volume, including the default -1, means the standard music volume. Passing
        // 0 would instead leave the volume unchanged inside PlayMusic.
        PlayMusic(currentMusicTrack, (volume >= 0.0f) ? volume : ProperMusicVolume());
    }



    //STOP MUSIC
    public void StopAllMusic(float fadeoutTime = 0)
    {
        // Only exactly zero stops at once. Any other value fades out over that many seconds and
        // clears the tracks from the fade's completion callback.
        if (fadeoutTime == 0)
        {
            SoundManager.StopMusicImmediately();
            ClearMusicOnVolumeZero();
        }
        else
        {
            SoundManager.CrossOut(fadeoutTime, soundManagerTransform.gameObject, ClearMusicOnVolumeZero);
        }
    }

    /// <summary>
    /// Passed to CrossOut as the callback, so the tracks are cleared only after the fade-out
    /// completes.
    /// </summary>
    private void ClearMusicOnVolumeZero()
    {
        SoundManager.ClearMusicTracks();
    }

    //PLAY SOUND
    public void PlaySound(string name, float volumeMultiplier = 1.0f, Transform source = null)
    {
        // Effects play at half volume times volumeMultiplier, so a multiplier of 0.8 gives 0.4.
        float defaultVolume = .5f;

        // A positioned sound plays only if its x lies within 1.55 units plus
        // GameScreenCameraAspectRatioBehavior.instance.distanceToAdd of the camera's x. For
        // example, with the camera at x 2 and distanceToAdd 0.3, the window is 0.15 to 3.85. A
        // null source skips the check, and the camera and that aspect behaviour are read only in
        // the positioned case.
        if (source == null || ((source.position.x >= cameraTransform.position.x - 1.55f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd) && (source.position.x <= cameraTransform.position.x + 1.55f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd)))
        {
            if (!soundList.ContainsKey(name))
            {
                // These voice lines load from the folder chosen by voiceoverLanguage; every other
                // sound comes straight from Audio/Sounds. The cache keys on the name alone, so a
                // language change takes effect only after the caches are reset.
                bool localized = name == Constants.instance.ANNIE_BEATEN_BY_A_LITTLE_GIRL_SOUND
                                || name == Constants.instance.ANNIE_TAKE_THAT_SOUND
                                || name == Constants.instance.ANNIE_THIS_IS_FUN_SOUND
                                || name == Constants.instance.ANNIE_TIBBERS_SOUND
                                || name == Constants.instance.ANNIE_YOU_SMELL_LIKE_BURNING_SOUND
                                || name == Constants.instance.BRAUM_INTRO_SOUND
                                || name == Constants.instance.GANGPLANK_TITLE_CARD_SOUND
                                || name == Constants.instance.JINX_CATCH_SOUND
                                || name == Constants.instance.JINX_TITLE_CARD_ENTRANCE
                                || name == Constants.instance.JINX_ZAP_SOUND
                                || name == Constants.instance.KATARINA_INTRO_SOUND
                                || name == Constants.instance.LISSANDRA_FREEZE_SOUND
                                || name == Constants.instance.LULU_CAST_WHIMSY_SOUND
                                || name == Constants.instance.LULU_TITLE_CARD_ENTRANCE_SOUND
                                || name == Constants.instance.LULU_TRANSMOGULATE_SOUND
                                || name == Constants.instance.PIX_SLOWING_SOUND
                                || name == Constants.instance.SINGED_INTRO_SOUND
                                || name == Constants.instance.TWITCH_INTRO_SOUND
                                || name == Constants.instance.VEIGAR_INTRO_SOUND
                                || name == Constants.instance.VELKOZ_INTRO_SOUND;
                AudioClip sound = LoadClipForName(false, name, localized);

                if (sound != null)
                {
                    soundList.Add(name, sound);
                }
                else
                {
                    Debug.LogError("ERROR! Sound clip \"" + name + "\" not found!!");
                    Debug.Break();
                }
            }

            AudioClip soundClip = soundList[name];

            if (soundClip != null)
            {
                // These names go to PlaySFX with the override flag set; every other sound passes
                // false.
                bool overridePlay = name == Constants.instance.WARNING_RUMBLE_SOUND
                                    || name == Constants.instance.ICE_CLAW_MOVEMENT_SOUND
                                    || name == Constants.instance.ANNIE_WARNING_SIREN_START_SOUND
                                    || name == Constants.instance.ANNIE_WARNING_SIREN_END_SOUND
                                    || name == Constants.instance.KATARINA_DEATH_LOTUS_SOUND;

                // The menu click is the only sound routed differently while SoundManager is
                // paused.
                bool interupt = name == Constants.instance.MENU_BUTTON_CLICK_SOUND;

                // Everything except a click during pause goes through PlaySFX. A click during
                // pause plays on the child of this object named exactly after the sound, so that
                // child must exist and carry an AudioSource. It plays only when
                // OptionsManager.soundsEnabled is true; otherwise the click is silent.
                if (!interupt || !SoundManager.Instance.isPaused)
                {
                    SoundManager.PlaySFX(soundClip, overridePlay, 0, defaultVolume * volumeMultiplier);
                }
                else if (OptionsManager.soundsEnabled)
                {
                    AudioSource menuSound = transform.Find(name).GetComponent<AudioSource>();
                    
                    // The child's clip is filled from the cache only once; later calls reuse
                    // whatever clip it already holds.
                    if (menuSound.clip == null)
                    {
                        menuSound.clip = soundClip;
                    }

                    menuSound.volume = defaultVolume * volumeMultiplier;
                    menuSound.Play();
                }
            }
        }
    }

    /// <summary>
    /// Stops at most one source: the first child of the SoundManager whose name contains the given
    /// text and that is playing. Because the match is a substring test, "blitz-stun" also matches a
    /// playing "blitz-stun-gun-hit" if that child comes first. Does nothing when
    /// soundManagerTransform is null.
    /// </summary>
    public void StopSound(string name, float fadeoutTime = 0)
    {
        if (soundManagerTransform != null)
        {
            for (int i = 0; i < soundManagerTransform.childCount; i++)
            {
                Transform child = soundManagerTransform.GetChild(i);

                if (child.name.Contains(name) && (child.GetComponent<AudioSource>().isPlaying))
                {
                    SoundManager.CrossOut(fadeoutTime, child.gameObject);
                    break;
                }
            }
        }
    }

    public void StopAllSFX()
    {
        SoundManager.StopSFX();
    }

    /// <summary>
    /// Uses the same substring match as StopSound and returns true at the first child that is
    /// playing.
    /// </summary>
    public bool SoundIsPlaying(string name)
    {
        for (int i = 0; i < soundManagerTransform.childCount; i++)
        {
            Transform child = soundManagerTransform.GetChild(i);
            
            if (child.name.Contains(name) && (child.GetComponent<AudioSource>().isPlaying))
            {
                return true;
            }
        }

        return false;
    }

    public float ProperMusicVolume()
    {
        // 0.09 × 1.5625 = 0.140625, the volume used by default for every music call in this class.
        return .09f * 1.5625f;
    }

    public float PercentageLoaded()
    {
        // Always returns 1, reporting loading as complete.
        return 1.0f;
    }

    public void PlayGameMusic(bool changeTracks = true, float crossFadeTime = 0, bool overrideCurrentPlay = false)
    {
        // Each call with changeTracks flips the flag. If Awake's coin flip gave false, the first
        // game screen plays the alternate theme, the next one the main theme, and so on. Passing
        // false replays the current choice.
        if (changeTracks)
        {
            shouldPlayAltMusic = !shouldPlayAltMusic;
        }

        string musicName = Constants.instance.MAIN_THEME_MUSIC;

        if (shouldPlayAltMusic)
        {
            musicName = Constants.instance.ALT_MAIN_THEME_MUSIC;
        }

        PlayMusic(musicName, ProperMusicVolume(), crossFadeTime, overrideCurrentPlay);
    }

    /// <summary>
    /// Does nothing if another track has become current since the intro started, so a later request
    /// is not replaced by the menu theme.
    /// </summary>
    private void OnMenuIntroFinished()
    {
        if (currentMusicTrack == Constants.instance.MENU_INTRO_MUSIC)
        {
            PlayMusic(Constants.instance.MENU_THEME_MUSIC, ProperMusicVolume());
        }
    }

    /// <summary>
    /// Builds a Resources path such as Audio/Music/&lt;name&gt; or, for a localized sound,
    /// Audio/Sounds/Localized/&lt;language&gt;/&lt;name&gt;. Resources.Load returns null when
    /// nothing is at that path, and PlayMusic and PlaySound treat that as a missing clip.
    /// </summary>
    public AudioClip LoadClipForName(bool music, string name, bool localized)
    {
        string localization = (localized) ? "Localized/" + voiceoverLanguage + "/" : string.Empty;
        string type = (music) ? "Music" : "Sounds";
        string path = "Audio/" + type + "/" + localization + name;
        AudioClip clip = Resources.Load<AudioClip>(path);
        return clip;
    }

    /// <summary>
    /// Delegates to SoundManager; PlaySound reads the resulting paused state to decide how a menu
    /// click plays.
    /// </summary>
    public void PauseAudio()
    {
        SoundManager.Pause();
    }

    public void ResumeAudio()
    {
        SoundManager.UnPause();
    }
}
