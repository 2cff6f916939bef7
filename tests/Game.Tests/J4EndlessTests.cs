extern alias server;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J4: the end of an endless run keeps a new high score, uploads it to the server and marks the leaderboards (only) on the results; the stage best starts again.</summary>
    public class J4EndlessTests
    {
        [Fact]
        public void ANewEndlessHighScoreIsSavedUploadedAndMarkedOnTheResults()
        {
            server::PoroServer poroServer = new server::PoroServer();
            ServerSetting.urlPrefix = "http://127.0.0.1:" + poroServer.Start(0) + "/index.php?act=";
            try
            {
                // A player who has beaten the game once, best endless run 1 poro, starts the game, which signs in.
                SetupHost.StartFromPreloader(() =>
                {
                    PlayerPrefs.SetInt("hasSeenTutorial", 1);
                    PlayerPrefs.SetInt("Stats-" + StatisticsManager.numTimesGameBeatenAsBlitzKey, 1);
                    PlayerPrefs.SetInt("highScore", 1);
                });
                SetupHost.Register(3, SetupHost.SetupScreen);
                SetupHost.Register(4, StoryHost.GameScreenWithResults);
                Assert.True(StandIn.RunUntil(Scenes.TitleReached, 1800));
                Assert.NotEqual(0, UserData.id);

                // The title's endless button, open once the game is beaten, leads through the setup screen to an endless run.
                SetupHost.Click(SetupHost.Find("Title Panel/infinite mode button"));
                Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 3 && !ScreenManager.instance.isChangingScreens, 600));
                SetupHost.Click(SetupHost.Find("character windows/map button"));
                StandIn.Step();
                SetupHost.Click(SetupHost.Find("map window/start button"));
                Assert.True(StandIn.RunUntil(() => IntroSequenceBehavior.instance != null && IntroSequenceBehavior.instance.canGrab, 600));
                Assert.True(GameManager.instance.isInfiniteMode);

                // Two poros caught in lane 3 (the next once it has come within reach), then the player steps out of the
                // lane and lets the poros past until Baron has eaten it.
                SpawnManager lane = LaneManager.instance.spawns[3];
                Transform player = ChampionManager.instance.playerTransform;
                StoryHost.Press(StoryHost.lower, 2);
                Assert.True(StandIn.RunUntil(() => lane.laneContents.Count == 0, 300));
                Assert.True(StandIn.RunUntil(() => lane.laneContents.Count == 1 && lane.laneContents[0].transform.position.x - player.position.x < 1.5f, 600));
                StoryHost.Press(StoryHost.lower, 2);
                Assert.True(StandIn.RunUntil(() => lane.laneContents.Count == 0 && ControlsManager.PlayerCanMove(), 300));
                StoryHost.Press(StoryHost.upper, 20);
                GameObject results = PopupCollection.instance.gameOverPopup;
                Assert.True(StandIn.RunUntil(() => results.activeSelf, 3600));

                Assert.Equal(2, SaveDataManager.instance.GetInt(Constants.instance.HIGH_SCORE_KEY, 0));
                Assert.Equal(0, UserData.curStageBestNum);
                Transform buttons = results.transform.Find("results panel/buttons");
                Assert.True(buttons.Find("leaderboards button/shop alert").gameObject.activeSelf);
                Assert.False(buttons.Find("achievements button/shop alert").gameObject.activeSelf);
                Assert.True(StandIn.RunUntil(() => ServerScore(poroServer) == 2, 300));
            }
            finally
            {
                poroServer.Stop();
            }
        }

        /// <summary>The player's endless score as the server ranks it.</summary>
        private static int ServerScore(server::PoroServer poroServer)
        {
            MemoryStream body = new MemoryStream();
            ProtoBuf.Serializer.Serialize(body, new server::poro.C_char_single_rank { char_id = UserData.id });
            server::poro.S_common_response reply = poroServer.Handle("index.charSingleRank", body.ToArray());
            return ProtoBuf.Serializer.Deserialize<server::poro.S_char_single_rank>(new MemoryStream(reply.retDB)).char_info.score;
        }
    }
}
