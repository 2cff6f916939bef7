/*
 * Builds a game screen with hand-made pause UI and runs one test through pausing, the resume
 * countdown, pausing on focus loss and the home button's warning. BuildGameScreen starts on the
 * setup screen and registers a builder for level 4. The builder creates the pause button, pause
 * popup, countdown and warning panels and hands them to the PopupCollection. It then clicks
 * through to level 4. The test sends NGUI-style OnClick notifications, steps frames, and checks
 * Time.timeScale, the soft-pause flag and PopupManager's popup types.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J8: pause, resume countdown, pause on focus loss, home with the lose-progress warning.</summary>
    public class J8PauseTests
    {
        /// <summary>
        /// Filled only by the level-4 callback, so they stay null until BuildGameScreen has loaded
        /// that level.
        /// </summary>
        private static GameObject pauseButton, pausePopup, resumeButton, homeButton, countdown, warning, noButton;

        /// <summary>
        /// The name matters: Transform.Find later matches it, as the test does with "leaderboards
        /// button".
        /// </summary>
        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // Parenting makes each child's activeInHierarchy follow its parent, which the
            // assertions on the popups rely on.
            child.transform.parent = parent.transform;
            return child;
        }

        // The game screen with its pause button and popups, started from the setup screen.
        private static void BuildGameScreen()
        {
            SetupHost.Start(3, SetupHost.SetupScreen);
            // The UI can only be built once level 4 has loaded, so it is created in this callback
            // rather than up front.
            SetupHost.Register(4, () =>
            {
                SetupHost.GameScreen(false);
                GameObject uiRoot = new GameObject("Pause UI");
                pauseButton = Child(uiRoot, "pause button");
                pauseButton.AddComponent<PauseButtonBehavior>();

                pausePopup = Child(uiRoot, "Pause Panel");
                // These children carry no components; they give the popup its named buttons, and
                // the test checks that the leaderboards one ends up switched off in story mode.
                foreach (string button in new[] { "leaderboards button", "achievements button", "restart button", "music button", "sound button" })
                {
                    Child(pausePopup, button);
                }
                homeButton = Child(pausePopup, "home button");
                homeButton.AddComponent<HomeButtonBehavior>();
                resumeButton = Child(pausePopup, "resume button");
                // The resume button carries the same behavior as the pause button; the test shows
                // a click on it leads to the countdown rather than a second pause.
                resumeButton.AddComponent<PauseButtonBehavior>();

                countdown = Child(uiRoot, "Resume Countdown Panel");
                countdown.AddComponent<UILabel>();
                countdown.AddComponent<TweenScale>();
                countdown.AddComponent<TweenAlpha>();
                ResumeCountdownBehavior resume = countdown.AddComponent<ResumeCountdownBehavior>();
                // With a 3-second countdown the label reads "3" right after resume, as asserted
                // below.
                resume.timeToCountdown = 3f;
                resume.timeToSayGo = 0.5f;
                resume.timeFactor = 1f;
                // Inactive at first, so the test can see resume switch it on.
                countdown.SetActive(false);

                warning = Child(uiRoot, "Progress Warning Panel");
                warning.AddComponent<ProgressWarningPopupButtonsBehavior>();
                noButton = Child(warning, "no button");
                noButton.AddComponent<ProgressWarningPopupNoButtonBehavior>();

                // Assigning these fields is what lets PopupManager show and hide the objects built
                // here.
                PopupCollection popups = GameObject.Find("_ScreenAndPopupManager").GetComponent<PopupCollection>();
                popups.pausePopup = pausePopup;
                popups.resumeCountdownPopup = countdown;
                popups.progressWarningSecondaryPopup = warning;
            });
            SetupHost.Click(SetupHost.Find("character windows/map button"));
            StandIn.Step();
            SetupHost.Click(SetupHost.Find("map window/start button"));
            // Waits up to 600 steps for two conditions: level 4 loaded, and ScreenManager no
            // longer mid-change. Without the second, the first click could arrive during the
            // transition.
            Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 4 && !ScreenManager.instance.isChangingScreens, 600));
        }

        [Fact]
        public void PauseButtonPausesAndResumeCountsDownLosingFocusPausesAndHomeAsksFirst()
        {
            BuildGameScreen();
            Assert.False(pausePopup.activeSelf);
            Assert.False(warning.activeSelf);

            UICamera.Notify(pauseButton, "OnClick", null);
            StandIn.Step();
            // Both a zero time scale and the soft-pause flag are expected from one click.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(SoftPauseScript.softPaused);
            Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
            Assert.True(pausePopup.activeInHierarchy);
            // Story mode: no leaderboard in the pause popup.
            Assert.False(pausePopup.transform.Find("leaderboards button").gameObject.activeSelf);

            // Resume: the countdown replaces the pause popup and runs in real time.
            UICamera.Notify(resumeButton, "OnClick", null);
            StandIn.Step();
            Assert.False(pausePopup.activeSelf);
            Assert.True(countdown.activeInHierarchy);
            Assert.Equal("3", countdown.GetComponent<UILabel>().text);
            // Still zero while counting, so the countdown cannot be driven by scaled time.
            Assert.Equal(0f, Time.timeScale);
            // Gives the 3 s countdown and 0.5 s "go" up to 300 steps to finish and clear the
            // popup.
            Assert.True(StandIn.RunUntil(() => PopupManager.instance.currentPopup == Enums.PopupType.None, 300));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(SoftPauseScript.softPaused);
            Assert.False(countdown.activeSelf);

            // Losing focus pauses.
            StandIn.Pause(true);
            StandIn.Step();
            // Losing focus leads to the same state as the pause button: Pause popup and a zero
            // time scale.
            Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
            Assert.Equal(0f, Time.timeScale);

            // Home from the pause popup asks first; "no" keeps the game paused.
            UICamera.Notify(homeButton, "OnClick", null);
            StandIn.Step();
            Assert.Equal(Enums.SecondaryPopupType.LoseProgressWarning, PopupManager.instance.currentSecondaryPopup);
            Assert.True(warning.activeInHierarchy);
            // The warning sits between the click and leaving, so no screen change has begun yet.
            Assert.False(ScreenManager.instance.isChangingScreens);
            UICamera.Notify(noButton, "OnClick", null);
            StandIn.Step();
            Assert.False(warning.activeSelf);
            // "No" closes only the secondary popup; the pause popup type and the zero time scale
            // remain.
            Assert.Equal(Enums.PopupType.Pause, PopupManager.instance.currentPopup);
            Assert.Equal(0f, Time.timeScale);
        }
    }
}
