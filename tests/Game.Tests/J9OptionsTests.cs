/*
 * Builds a title screen (level 1) with options, language and confirm-dialogue panels, then runs
 * one test through the music and sound toggles, choosing English, and reset data. Objects made
 * inside the Start callback reach the test through captured locals. The test drives them with
 * SetupHost.Click and UICamera.Notify. It checks OptionsManager, SoundManager, PlayerPrefs,
 * Localization and the currency and champion managers after each step.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J9: the options popup's music and sound toggles, the language choice and reset data.</summary>
    public class J9OptionsTests
    {
        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        /// <summary>
        /// The child must be named "symbol" because the test reads its sprite name, e.g.
        /// "symbol-music-off", to see the toggle's icon change.
        /// </summary>
        private static GameObject Toggle<T>(GameObject popup, string name) where T : Component
        {
            GameObject button = Child(popup, name);
            Child(button, "symbol").AddComponent<UISprite>();
            button.AddComponent<T>();
            return button;
        }

        [Fact]
        public void TogglesApplyAndSaveLanguageSetsTextAndVoicesAndResetClearsProgress()
        {
            // Assigned inside the Start callback; the clicks below rely on it having run before
            // Start returns.
            GameObject music = null, sound = null, reset = null, english = null, yes = null, optionsButton = null, languageButton = null;
            SetupHost.Start(1, () =>
            {
                optionsButton = new GameObject("options button");
                optionsButton.AddComponent<TitleScreenOptionsButtonBehavior>();
                languageButton = new GameObject("select language button");
                languageButton.AddComponent<TitleScreenSelectLanguageButtonBehavior>();
                // This is the only localization asset given, so the expected strings later on come
                // from it.
                new GameObject("Text Manager").AddComponent<TextManager>()._localizationFiles = new[] { Resources.Load<TextAsset>("Zh_CN") };
                GameObject uiRoot = new GameObject("Options UI");
                GameObject options = Child(uiRoot, "Options Panel");
                music = Toggle<OptionsPopupMusicButtonBehavior>(options, "music button");
                sound = Toggle<OptionsPopupSoundButtonBehavior>(options, "sound button");
                reset = Child(options, "reset data button");
                reset.AddComponent<ResetDataButtonBehavior>();

                // The entry is named en_US, and clicking its button is expected to set exactly
                // "en_US" everywhere.
                GameObject languages = Child(uiRoot, "Select Language Panel");
                GameObject en = Child(languages, "en_US");
                Child(en, "text").AddComponent<UILabel>();
                english = Child(en, "button");
                english.AddComponent<UIButton>();
                english.AddComponent<SelectLanguageButtonBehavior>();

                // Reset data confirms through this panel; its yes button is what finally clears
                // progress.
                GameObject dialogue = Child(uiRoot, "Confirm Dialogue Panel");
                dialogue.AddComponent<ProgressWarningPopupButtonsBehavior>();
                yes = Child(dialogue, "yes button");
                yes.AddComponent<ProgressWarningPopupYesButtonBehavior>();

                PopupCollection popups = GameObject.Find("_ScreenAndPopupManager").GetComponent<PopupCollection>();
                popups.optionsPopup = options;
                popups.selectLanguagePopup = languages;
                popups.confirmDialoguePopup = dialogue;
                // Hidden at first so that the title-screen buttons are what open them.
                options.SetActive(false);
                languages.SetActive(false);
            });
            // Not built here; it comes from the setup and is checked after reset.
            GameObject message = PopupCollection.instance.confirmMessagePopup;
            Constants constants = Constants.instance;
            Assert.Equal(constants.MENU_THEME_MUSIC, SoundManager.GetCurrentSong().name);
            SetupHost.Click(optionsButton);

            // Music off stops the music, on plays it again; both are saved.
            UICamera.Notify(music, "OnClick", null);
            Assert.False(OptionsManager.musicEnabled);
            Assert.Null(SoundManager.GetCurrentSong());
            // The default of 1 means a 0 can only come from a saved value; at the later check the
            // default is 0 for the same reason.
            Assert.Equal(0, PlayerPrefs.GetInt(constants.MUSIC_ENABLED_KEY, 1));
            Assert.Equal("symbol-music-off", music.transform.Find("symbol").GetComponent<UISprite>().spriteName);
            BPRSoundManager.instance.PlayMusic(constants.MENU_THEME_MUSIC);
            // With music off, a play request is still logged but marked muted as the last log
            // line.
            Assert.EndsWith("(muted)", StandIn.log[StandIn.log.Count - 1]);
            UICamera.Notify(music, "OnClick", null);
            Assert.True(OptionsManager.musicEnabled);
            // Turning music back on restarts the menu theme, not just the flag.
            Assert.Equal(constants.MENU_THEME_MUSIC, SoundManager.GetCurrentSong().name);
            Assert.Equal(1, PlayerPrefs.GetInt(constants.MUSIC_ENABLED_KEY, 0));

            UICamera.Notify(sound, "OnClick", null);
            Assert.False(OptionsManager.soundsEnabled);
            // As with music, the default of 1 proves the 0 was written.
            Assert.Equal(0, PlayerPrefs.GetInt(constants.SOUNDS_ENABLED_KEY, 1));
            Assert.Equal("symbol-sound-off", sound.transform.Find("symbol").GetComponent<UISprite>().spriteName);
            BPRSoundManager.instance.PlaySound(constants.MENU_BUTTON_CLICK_SOUND);
            // A sound requested while sounds are off does not play.
            Assert.False(BPRSoundManager.instance.SoundIsPlaying(constants.MENU_BUTTON_CLICK_SOUND));

            // The language: NGUI's too, saved, and the voice lines load from its folder; the text
            // always comes from the Zh_CN file.
            Assert.Equal("zh_CN", Localization.language);
            SetupHost.Click(languageButton);
            UICamera.Notify(english, "OnClick", null);
            Assert.Equal("en_US", OptionsManager.language);
            Assert.Equal("en_US", Localization.language);
            Assert.Equal("en_US", PlayerPrefs.GetString(constants.LANGUAGE_KEY, ""));
            // Choosing a language leaves no secondary popup open.
            Assert.Equal(Enums.SecondaryPopupType.None, PopupManager.instance.currentSecondaryPopup);
            Assert.Equal("金币", Localization.Get("gold"));
            Assert.NotNull(BPRSoundManager.instance.LoadClipForName(false, constants.JINX_CATCH_SOUND, true));

            // Reset data, after its confirmation, clears the progress and keeps the settings.
            CurrencyManager.instance.totalGold = 500;
            ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Thresh] = true;
            ChampionManager.instance.SaveHasPurchasedVariables();
            UICamera.Notify(reset, "OnClick", null);
            // The first click only asks; nothing is cleared before "yes".
            Assert.Equal(Enums.SecondaryPopupType.ConfirmDialogue, PopupManager.instance.currentSecondaryPopup);
            UICamera.Notify(yes, "OnClick", null);
            Assert.Equal(0, CurrencyManager.instance.totalGold);
            // The default of -1 proves a 0 was actually saved, not merely absent.
            Assert.Equal(0, PlayerPrefs.GetInt(constants.TOTAL_GOLD_KEY, -1));
            Assert.False(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Thresh]);
            // Thresh's purchase is cleared while Blitzcrank stays purchased.
            Assert.True(ChampionManager.instance.hasPurchasedChampion[(int)Enums.PlayableChampions.Blitzcrank]);
            // Sounds were turned off earlier and stay off, so reset keeps settings.
            Assert.False(OptionsManager.soundsEnabled);
            Assert.Equal(Enums.SecondaryPopupType.ConfirmMessage, PopupManager.instance.currentSecondaryPopup);
            Assert.True(message.activeSelf);
            // The confirmation text comes from the Zh_CN asset, even with English chosen.
            Assert.Equal("游戏数据已重置", message.transform.Find("text").GetComponent<UILabel>().text);
        }
    }
}
