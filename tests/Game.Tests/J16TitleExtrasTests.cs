/*
 * Tests the title screen's extras on hand-built object trees. Title builds a title panel whose
 * side bar holds an arrow, a legal button, a secret button, a debug button and a follow link.
 * Popup makes hidden popup objects, which each test registers in PopupCollection before it clicks
 * anything. Clicks go through SetupHost.Click and presses through UICamera.Notify. Opened URLs are
 * checked as OpenURL lines in StandIn.log, and sounds as new children of the SoundManager. The
 * last test builds its own debug panel to check the slow-down slider, the frame-rate counter and
 * the log panel against frame steps of known length.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J16: the title's side bar, legal panel, secret popup, follow links and debug panel.</summary>
    public class J16TitleExtrasTests
    {
        /// <summary>
        /// Makes a popup object of the given name that starts inactive, so the popup is hidden
        /// until the button under test opens it.
        /// </summary>
        private static T Popup<T>(string name) where T : Component
        {
            GameObject popup = new GameObject(name);
            // The object is deactivated before the component is added, so the popup is closed when
            // the test starts.
            popup.SetActive(false);
            return popup.AddComponent<T>();
        }

        /// <summary>
        /// Builds the title screen's scene by object name, because the tests find these objects by
        /// name with GameObject.Find and SetupHost.Find.
        /// </summary>
        private static void Title()
        {
            GameObject text = new GameObject("Text Manager");
            // Gives the TextManager a localization file from Resources, so any text the title
            // behaviors look up can be found.
            text.AddComponent<TextManager>()._localizationFiles = new[] { Resources.Load<TextAsset>("Zh_CN") };

            Transform title = new GameObject("Title Panel").transform;
            GameObject heading = SetupHost.Child(title, "title");
            // Tweens are added switched off, so no animation runs on its own when the scene
            // starts.
            heading.AddComponent<TweenAnchors>().enabled = false;
            heading.AddComponent<TweenScale>().enabled = false;
            SetupHost.Child<TweenAnchors>(title, "play button").enabled = false;
            SetupHost.Child<TweenAnchors>(title, "infinite mode button").enabled = false;
            // The retract hit box starts disabled; the first arrow click is expected to enable it,
            // and the second to disable it again.
            SetupHost.Child<BoxCollider>(title, "retract options hit box").enabled = false;
            Transform sideBar = SetupHost.Child(title, "side bar").transform;
            sideBar.gameObject.AddComponent<TweenAnchors>().enabled = false;
            Transform arrow = SetupHost.Child<TitleScreenSideBarArrowButtonBehavior>(sideBar, "arrow button").transform;
            SetupHost.Child<TweenRotation>(arrow, "symbol").enabled = false;
            SetupHost.Child<TitleScreenLegalButtonBehavior>(sideBar, "legal button");
            SetupHost.Child<SecretButton>(sideBar, "secret button");
            SetupHost.Child<TitleScreenDebugButtonBehavior>(sideBar, "debug button");
            // The link is nested one level under the side bar, so the test reaches it by the path
            // "weibo/link".
            SetupHost.Child<FollowOpenUrl>(SetupHost.Child(sideBar, "weibo").transform, "link");
        }

        [Fact]
        public void SideBarLegalPanelSecretPopupAndFollowLinks()
        {
            // Starts scene 1 with Title as its builder, before the popups are made and registered.
            SetupHost.Start(1, Title);
            LegalPanelBehavior legal = Popup<LegalPanelBehavior>("legal panel");
            UIButton privacy = SetupHost.Child<UIButton>(legal.transform, "privacy policy button");
            // NGUI's EventDelegate calls the named method on the legal panel, so the button's
            // click runs the panel's own handler.
            privacy.onClick.Add(new EventDelegate(legal, "OnPrivacyPolicyButtonClick"));
            UIButton close = SetupHost.Child<UIButton>(legal.transform, "close button");
            close.onClick.Add(new EventDelegate(legal, "OnCloseClick"));
            // The legal button can only open a popup that is registered here; the secret popup
            // below is registered the same way.
            PopupCollection.instance.legalPanelPopup = legal.gameObject;
            SecretOpenUrl secret = Popup<SecretOpenUrl>("secret popup");
            PopupCollection.instance.secretPopup = secret.gameObject;

            // The arrow slides the side bar out and opens the hit box that retracts it; again, back.
            GameObject arrow = GameObject.Find("arrow button");
            // The first click slides the bar out; the second, at the next click, slides it back,
            // so the two clicks must stay in this order.
            SetupHost.Click(arrow);
            Assert.True(arrow.GetComponent<TitleScreenSideBarArrowButtonBehavior>().sidebarIsOut);
            Assert.True(GameObject.Find("retract options hit box").GetComponent<BoxCollider>().enabled);
            SetupHost.Click(arrow);
            Assert.False(GameObject.Find("retract options hit box").GetComponent<BoxCollider>().enabled);

            SetupHost.Click(GameObject.Find("legal button"));
            // The legal panel is tracked as the current secondary popup, not merely shown.
            Assert.Equal(Enums.SecondaryPopupType.LegalPanel, PopupManager.instance.currentSecondaryPopup);
            SetupHost.Click(privacy.gameObject);
            // The privacy button's OpenURL call is checked in the log, and the URL must appear on
            // the same line.
            Assert.Contains(StandIn.log, line => line.Contains("OpenURL") && line.Contains("https://www.example.com/privacy"));
            SetupHost.Click(close.gameObject);
            Assert.False(legal.gameObject.activeSelf);

            // Clicking the secret button shows the secret popup; a click on the popup itself then
            // opens its URL.
            SetupHost.Click(GameObject.Find("secret button"));
            Assert.True(secret.gameObject.activeSelf);
            SetupHost.Click(secret.gameObject);
            Assert.Contains(StandIn.log, line => line.Contains("OpenURL") && line.Contains("baomi.html"));

            SetupHost.Click(SetupHost.Find("weibo/link"));
            Assert.Contains(StandIn.log, line => line.Contains("OpenURL") && line.Contains("https://www.example.com/weibo"));

            // The secret popup and the follow link click when pressed.
            int sounds = SoundManager.Instance.transform.childCount;
            UICamera.Notify(secret.gameObject, "OnPress", true);
            UICamera.Notify(SetupHost.Find("weibo/link"), "OnPress", true);
            // Each press adds one child under the SoundManager, so two presses raise the count
            // from its starting value by exactly 2.
            Assert.Equal(sounds + 2, SoundManager.Instance.transform.childCount);
        }

        [Fact]
        public void DebugPanelUnlockTogglesChangeTheDebugData()
        {
            SetupHost.Start(1, Title);
            DebugPanelBehavior debug = Popup<DebugPanelBehavior>("debug panel");
            // Local helper that adds a named toggle with a child label and wires its onChange to
            // the named handler on the debug panel.
            UIToggle Toggle(string name, string handler)
            {
                UIToggle toggle = SetupHost.Child<UIToggle>(debug.transform, name);
                SetupHost.Child<UILabel>(toggle.transform, "label");
                toggle.onChange.Add(new EventDelegate(debug, handler));
                return toggle;
            }
            debug.SkipToBossToggle = Toggle("skip to boss", "OnSkipToBossToggleChange");
            debug.UnlockLevelsToggle = Toggle("unlock levels", "OnUnlockLevelsToggleChange");
            debug.UnlockChampsToggle = Toggle("unlock champs", "OnUnlockChampsToggleChange");
            debug.UnlockItemsToggle = Toggle("unlock items", "OnUnlockItemsToggleChange");
            // The panel's version label is assigned as well, although no assertion reads it.
            debug.VersionLabel = SetupHost.Child<UILabel>(debug.transform, "version");
            PopupCollection.instance.debugPanelPopup = debug.gameObject;

            SetupHost.Click(GameObject.Find("debug button"));
            // One frame must pass after the debug button's click before the panel counts as
            // active.
            StandIn.Step();
            Assert.True(debug.gameObject.activeSelf);

            // Two unlock toggles are clicked; the items toggle is left alone, so only its flag
            // stays false.
            SetupHost.Click(debug.UnlockChampsToggle.gameObject);
            SetupHost.Click(debug.UnlockLevelsToggle.gameObject);
            Assert.True(DebugData.AreChampsUnlocked);
            Assert.True(DebugData.AreLevelsUnlocked);
            Assert.False(DebugData.AreItemsUnlocked);
            // A toggle that is switched on shows "Unlocked" on its child label.
            Assert.Equal("Unlocked", debug.UnlockChampsToggle.GetComponentInChildren<UILabel>().text);
            SetupHost.Click(debug.SkipToBossToggle.gameObject);
            Assert.True(DebugData.SkipToBoss);
            // A second click on the same toggle turns the champs flag back off.
            SetupHost.Click(debug.UnlockChampsToggle.gameObject);
            Assert.False(DebugData.AreChampsUnlocked);
        }

        [Fact]
        public void DebugSlowDownSliderSetsTheGameTimeScaleAndTheFpsCounterAndLogPanelRefreshOnTheirTimes()
        {
            // Starts scene 4 with a game screen so GameManager exists; the false argument goes
            // straight to SetupHost.GameScreen.
            SetupHost.Start(4, () => SetupHost.GameScreen(false));
            Transform debug = new GameObject("debug panel").transform;
            UISlider slider = SetupHost.Child<UISlider>(debug, "slow down slider");
            slider.onChange.Add(new EventDelegate(slider.gameObject.AddComponent<SlowDownSliderBehavior>(), "UpdateValue"));
            slider.value = 0.5f;
            Assert.Equal(0.5f, GameManager.instance.gameTimeScale);
            slider.value = 0f;
            // A slider value of 0 gives a time scale of 0.01, not 0, so the test expects a floor
            // of 0.01.
            Assert.Equal(0.01f, GameManager.instance.gameTimeScale);

            // The counter shows the last frame's rate, refreshed every half second.
            FPSCounter fps = SetupHost.Child<UILabel>(debug, "fps").gameObject.AddComponent<FPSCounter>();
            // With a refresh every 0.5 s, a first step of 0.02 s shows 1/0.02 = 50. The next
            // twelve 0.04 s steps add up to 0.48 s, which is still short of the interval, so the
            // label stays "50". One more 0.04 s step brings it to 0.52 s and the label shows
            // 1/0.04 = 25.
            fps.TIME_BETWEEN_UPDATES = 0.5f;
            StandIn.Step(0.02f);
            Assert.Equal("50", fps.GetComponent<UILabel>().text);
            StandIn.Run(12, 0.04f);
            Assert.Equal("50", fps.GetComponent<UILabel>().text);
            StandIn.Step(0.04f);
            Assert.Equal("25", fps.GetComponent<UILabel>().text);

            // The log panel prints only when asked to, and a timeout clears it.
            DebugLogPanel log = SetupHost.Child<UILabel>(debug, "log").gameObject.AddComponent<DebugLogPanel>();
            // While the component is disabled and shouldPrint is off, Print leaves the label
            // empty.
            log.enabled = false;
            log.Print("hidden", 1f);
            Assert.Equal("", log.GetComponent<UILabel>().text);
            log.shouldPrint = true;
            log.Print("a");
            log.Print("b", 1f);
            // After 30 frames both prints still show, as "ab". The 31 frames after that pass the
            // 1-second timeout given with "b", which clears the label and disables the component.
            StandIn.Run(30);
            Assert.Equal("ab", log.GetComponent<UILabel>().text);
            StandIn.Run(31);
            Assert.Equal("", log.GetComponent<UILabel>().text);
            Assert.False(log.enabled);
        }
    }
}
