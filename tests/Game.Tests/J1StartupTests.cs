extern alias server;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J1: from scene 0 through the splash panels, the doors, the logins and the loading bar to the title.</summary>
    public class J1StartupTests
    {
        private static void Start()
        {
            // The first Reset clears the world; the second starts it again with the new
            // persistentDataPath, so no save from an earlier test is found.
            StandIn.Reset();
            // A GUID keeps each run's folder unique in the temp directory.
            StandIn.persistentDataPath = Path.Combine(Path.GetTempPath(), "j1-" + System.Guid.NewGuid().ToString("N"));
            StandIn.Reset();
            UserData.hasLogined = false;
            Scenes.Start();
        }

        [Fact]
        public void SplashDoorsLoginsAndLoadingBarLeadToTheTitle()
        {
            server::PoroServer poroServer = new server::PoroServer();
            ServerSetting.urlPrefix = "http://127.0.0.1:" + poroServer.Start(0) + "/index.php?act=";
            try
            {
                // Set explicitly, since the reachability is a static that a failing earlier test
                // could have left changed.
                StandIn.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                Start();
                ScreenTransitionManager doors = ScreenManager.instance.transitionManager;
                UIPanel[] panels = GameObject.Find("Splashscreens").GetComponent<SplashScreenTransitionBehavior>().splashScreenPanels;

                // In Chinese both splash panels show, the first fading out to the second.
                StandIn.Step();
                // After one frame only the first splash panel is enabled.
                Assert.False(panels[1].enabled);
                Assert.True(StandIn.RunUntil(() => !panels[0].enabled, 600));
                Assert.True(panels[1].enabled);
                Assert.True(StandIn.RunUntil(() => doors.doorsAreClosed, 600));

                // The SDK stand-in signs in, and the server stand-in gives the character an id.
                Assert.True(StandIn.RunUntil(() => UserData.id > 0, 600));
                Assert.Equal(10001, UserData.kluid);

                Assert.True(StandIn.RunUntil(Scenes.TitleReached, 1200));
                // At least 0.99 rather than 1 leaves room for float rounding in the bar's value.
                Assert.True(GameObject.Find("Transition Panel").transform.Find("progress bar").GetComponent<UIProgressBar>().value >= 0.99f);
                Assert.NotNull(GameObject.Find("Title Panel"));
                Assert.Contains(StandIn.log, line => line.Contains("play menu-theme"));
                // The nickname word lists were read once, through the frames of the sync.
                Assert.NotEmpty(UserData.nickPre);
                // Equal counts with and without Distinct mean no word was added twice.
                Assert.Equal(UserData.nickPre.Distinct().Count(), UserData.nickPre.Count);
            }
            finally
            {
                poroServer.Stop();
            }
        }

        [Fact]
        public void WithoutNetworkTheLoginIsSkippedAndTheTitleStillLoads()
        {
            StandIn.internetReachability = NetworkReachability.NotReachable;
            try
            {
                Start();
                Assert.True(StandIn.RunUntil(Scenes.TitleReached, 1800));
                Assert.False(UserData.hasLogined);
                // Without reachability the SDK login is never started.
                Assert.DoesNotContain(StandIn.log, line => line.Contains("begin login with sdk"));
            }
            finally
            {
                StandIn.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        [Fact]
        public void AFailedLoginLeavesThePlayerSignedOutAndTheTitleStillLoads()
        {
            server::PoroServer poroServer = new server::PoroServer();
            ServerSetting.urlPrefix = "http://127.0.0.1:" + poroServer.Start(0) + "/index.php?act=";
            StandIn.loginResult = 1;
            try
            {
                Start();
                Assert.True(StandIn.RunUntil(Scenes.TitleReached, 1800));
                Assert.False(UserData.hasLogined);
                Assert.DoesNotContain(StandIn.log, line => line.Contains("act=index.charLogin"));
            }
            finally
            {
                // Put back to 0 so later tests sign in normally.
                StandIn.loginResult = 0;
                poroServer.Stop();
            }
        }
    }
}
