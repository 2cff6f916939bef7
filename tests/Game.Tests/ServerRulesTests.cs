extern alias server;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's server path (ProtoParse) beyond J11's happy path: a refused request comes back as
    /// a toast and changes nothing, an unreachable server is only logged, and equal scores share a
    /// rank on the board the game shows.
    /// </summary>
    public class ServerRulesTests
    {
        [Fact]
        public void RefusedRequestsAreToastedAndNotActedOnAndTiesShareARank()
        {
            StandIn.persistentDataPath = Path.Combine(Path.GetTempPath(), "server-rules-" + Guid.NewGuid());
            StandIn.Reset();
            server::PoroServer poroServer = new server::PoroServer();
            ServerSetting.urlPrefix = "http://127.0.0.1:" + poroServer.Start(0) + "/index.php?act=";
            try
            {
                // Two others hold the best endless score, 500 each; one of them is named "Rival".
                foreach (int user in new[] { 20002, 20003 })
                {
                    int rival = Call<server::poro.S_char_login>(poroServer, "index.charLogin", new server::poro.C_char_login { user_id = user }).char_id;
                    Call<server::poro.S_char_update>(poroServer, "index.charUpdate", new server::poro.C_char_update { char_id = rival, char_name = "Rival" + (user == 20002 ? "" : "2") });
                    Call<server::poro.S_char_poro_update>(poroServer, "index.poroUpdate", new server::poro.C_char_poro_update { char_id = rival, poro_num = 500 });
                }
                GameObject managers = new GameObject("managers");
                managers.AddComponent<SaveDataManager>();
                managers.AddComponent<SocialGamingManager>();
                new GameObject("SDK").AddComponent<SDKCall>();
                UserData.nickname = string.Empty;
                UserData.bServerNameInit = false;
                UserData.id = 0;
                UserData.hasLogined = false;
                UserData.RankLeaderInfiniteArray.Clear();
                NickNameUI.openNextType = NickNameUI.NickOpenNextType.None;
                SDKCall.instance.StartCoroutine(SDKCall.instance.login());
                Assert.True(StandIn.RunUntil(() => UserData.id != 0, 300));

                // A name another player has: refused, toasted, and the player stays unnamed.
                ProtoParse.rpcUpdate("Rival", "");
                Assert.True(StandIn.RunUntil(() => StandIn.log.Contains("Toast: name taken: Rival"), 300));
                Assert.Equal(string.Empty, UserData.nickname);
                Assert.False(UserData.bServerNameInit);

                // An action the server does not know, and a body it cannot decode, as the rank request.
                ProtoParse.PBpost("index.charDelete", new byte[0]);
                Assert.True(StandIn.RunUntil(() => StandIn.log.Any(line => line.StartsWith("Toast: unknown action")), 300));
                ProtoParse.PBpost(ProtoParse.SEND_RANK, new byte[] { 0xFF, 0xFF, 0xFF });
                Assert.True(StandIn.RunUntil(() => StandIn.log.Any(line => line.StartsWith("Toast: undecodable")), 300));
                Assert.Empty(UserData.RankLeaderInfiniteArray);

                // Named with 300: the two 500s share rank 1, the player is 3rd, listed once, first.
                ProtoParse.rpcUpdate("Me", "");
                ProtoParse.rpcModifyPoroNum(0, 300);
                Assert.True(StandIn.RunUntil(() => UserData.nickname == "Me" && StandIn.log.Contains("poroUpdate"), 300));
                ProtoParse.rpcRank();
                Assert.True(StandIn.RunUntil(() => UserData.RankLeaderInfiniteArray.Count > 0, 300));
                Assert.Equal(new[] { "3 Me 300", "1 Rival 500", "1 Rival2 500" },
                    UserData.RankLeaderInfiniteArray.Select(row => row.rank_id + " " + row.char_name + " " + row.score));

                // No server: the failure is logged, with no toast and no change.
                poroServer.Stop();
                int toasts = StandIn.log.Count(line => line.StartsWith("Toast: "));
                int replies = StandIn.log.Count(line => line == "begin proto parse");
                ProtoParse.rpcRank();
                Assert.True(StandIn.RunUntil(() => StandIn.log.Count(line => line == "begin proto parse") > replies, 300));
                Assert.Equal(toasts, StandIn.log.Count(line => line.StartsWith("Toast: ")));
                Assert.Equal(3, UserData.RankLeaderInfiniteArray.Count);
            }
            finally
            {
                UserData.hasLogined = false;
                poroServer.Stop();
            }
        }

        static T Call<T>(server::PoroServer poroServer, string act, object request)
        {
            MemoryStream body = new MemoryStream();
            ProtoBuf.Serializer.NonGeneric.Serialize(body, request);
            return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(poroServer.Handle(act, body.ToArray()).retDB));
        }
    }
}
