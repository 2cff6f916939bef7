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
                SetupHost.Start(4, () =>
                {
                    SetupHost.GameScreen(true);
                    new GameObject("SDK").AddComponent<SDKCall>();
                });
                GameObject results = GameObject.Find("results popup");
                PopupCollection.instance.gameOverPopup = results;
                results.SetActive(false);
                UserData.id = 0;
                UserData.hasLogined = false;
                SDKCall.instance.StartCoroutine(SDKCall.instance.login());
                Assert.True(StandIn.RunUntil(() => UserData.id != 0, 300));
                Assert.True(GameManager.instance.isInfiniteMode);

                // The best so far is 15; this run catches 20.
                PoroManager.instance.highScore = 15;
                for (int i = 0; i < 20; i++)
                {
                    PoroManager.instance.whitePorosCaught++;
                    UserData.curStageBestNum++;
                }
                EndGameBehavior.instance.SetInitialSaveData();
                EndGameBehavior.instance.SetFinalSaveData();
                SoftPauseScript.softPaused = true;
                PopupManager.instance.currentPopup = Enums.PopupType.GameOver;

                Assert.Equal(20, SaveDataManager.instance.GetInt(Constants.instance.HIGH_SCORE_KEY, 0));
                Assert.Equal(0, UserData.curStageBestNum);
                Transform buttons = results.transform.Find("results panel/buttons");
                Assert.True(buttons.Find("leaderboards button/shop alert").gameObject.activeSelf);
                Assert.False(buttons.Find("achievements button/shop alert").gameObject.activeSelf);
                Assert.True(StandIn.RunUntil(() => ServerScore(poroServer) == 20, 300));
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
