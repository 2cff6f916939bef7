extern alias server;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J11: after login, the leaderboards button asks for a nickname first; the dice and the input
    /// checks make a name, OK sends it to the server and the popup moves on to the board, which
    /// shows the server's ranks with the player's own row first, or its failure label when they
    /// cannot be had.
    /// </summary>
    public class J11LeaderboardTests
    {
        /// <summary>
        /// Filled by BuildTitle so the assertions can reach what it built; xUnit makes a new
        /// instance for each test, so these fields and gamesBeaten start over every time.
        /// </summary>
        GameObject button, nickPopup, okButton, diceButton, boardPopup, grid;
        // Games beaten by the player whose title screen is built.
        int gamesBeaten = 1;

        [Fact]
        public void NicknameThenRanksFromTheServer()
        {
            server::PoroServer poroServer = new server::PoroServer();
            // The value Start returns is put after the colon as the port, so the game's HTTP calls
            // reach this server.
            ServerSetting.urlPrefix = "http://127.0.0.1:" + poroServer.Start(0) + "/index.php?act=";
            try
            {
                // Another player has a name and a best endless score of 500 on the server.
                int rival = Call<server::poro.S_char_login>(poroServer, "index.charLogin", new server::poro.C_char_login { user_id = 20002 }).char_id;
                // The rival's char_id from the login reply is what the name and score updates are
                // keyed on.
                Call<server::poro.S_char_update>(poroServer, "index.charUpdate", new server::poro.C_char_update { char_id = rival, char_name = "Rival" });
                Call<server::poro.S_char_poro_update>(poroServer, "index.poroUpdate", new server::poro.C_char_poro_update { char_id = rival, poro_num = 500 });

                SetupHost.Start(1, BuildTitle);
                // loadNickName is private, so it is found and invoked through reflection on the
                // preloader component of the universal managers object.
                typeof(PreloaderCheckToLoadGameBehavior).GetMethod("loadNickName", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(CreateUniversalManagersScript.instance.GetComponent<PreloaderCheckToLoadGameBehavior>(), null);

                SDKCall.instance.StartCoroutine(SDKCall.instance.login());
                // RunUntil steps frames up to the given count and reports false if the condition
                // never held.
                Assert.True(StandIn.RunUntil(() => UserData.id != 0, 300));
                // The player's new endless best, as EndGameBehavior sends it.
                ProtoParse.rpcModifyPoroNum(0, 120);
                // Waiting for the poroUpdate line makes sure the server holds the 120 before the
                // board asks for ranks.
                Assert.True(StandIn.RunUntil(() => StandIn.log.Contains("poroUpdate"), 300));

                UICamera.Notify(button, "OnClick", null);
                // No nickname is set yet, so the button opens the nickname popup rather than the
                // board.
                Assert.True(nickPopup.activeSelf);
                StandIn.Step();
                UIInput input = nickPopup.GetComponent<UIInput>();
                UICamera.Notify(diceButton, "OnClick", null);
                string dealt = input.value;
                Assert.DoesNotContain(" ", dealt);
                // Characters above 255 count as two: six Chinese characters already reach the
                // limit of 12.
                Assert.True(dealt.Sum(c => c > 255 ? 2 : 1) <= 12);
                // The dealt name must be the start of some prefix plus ending with its spaces
                // removed, so a long pair may come out cut short.
                Assert.Contains(UserData.nickPre.SelectMany(pre => UserData.nickEnd.Select(end => (pre + end).Replace(" ", ""))), name => name.StartsWith(dealt));
                input.value = " Poro King Of The Lanes";
                // Input is trimmed of spaces and cut at 12 units: " Poro King Of The Lanes"
                // becomes "PoroKingOfTheLanes", whose first 12 characters are "PoroKingOfTh".
                Assert.Equal("PoroKingOfTh", input.value);

                input.value = string.Empty;
                UICamera.Notify(okButton, "OnClick", null);
                StandIn.Run(5);
                // After five frames no charUpdate URL is in the log, so an empty name was not
                // sent.
                Assert.DoesNotContain(StandIn.log, line => line.Contains("act=index.charUpdate"));

                input.value = "PoroKing";
                UICamera.Notify(okButton, "OnClick", null);
                // A second cell in the grid shows that both ranks have arrived and been laid out.
                Assert.True(StandIn.RunUntil(() => grid.transform.Find("leaderboard cell 2") != null, 300));
                Assert.Equal("PoroKing", UserData.nickname);
                Assert.False(nickPopup.activeSelf);
                Assert.True(boardPopup.activeSelf);
                // The own row comes first with the server's rank 2, since the rival's 500 beats
                // 120, and its name carries the localized "leaderboards me" prefix.
                Assert.Equal(new[] { "2", Localization.Get("leaderboards me") + "PoroKing", "120" }, Row(1));
                Assert.Equal(new[] { "1", "Rival", "500" }, Row(2));

                // Two minutes on, a third player has passed both: the board opened again asks
                // again and rebuilds its rows.
                int ace = Call<server::poro.S_char_login>(poroServer, "index.charLogin", new server::poro.C_char_login { user_id = 30003 }).char_id;
                Call<server::poro.S_char_update>(poroServer, "index.charUpdate", new server::poro.C_char_update { char_id = ace, char_name = "Ace" });
                Call<server::poro.S_char_poro_update>(poroServer, "index.poroUpdate", new server::poro.C_char_poro_update { char_id = ace, poro_num = 900 });
                UICamera.Notify(boardPopup.transform.Find("close button").gameObject, "OnClick", null);
                // Step(121f) moves the clock 121 seconds, just past the two minutes named above.
                StandIn.Step(121f);
                UICamera.Notify(button, "OnClick", null);
                Assert.True(StandIn.RunUntil(() => grid.transform.Find("leaderboard cell 3") != null, 300));
                // With the board rebuilt, the own row still comes first, now at rank 3 behind 900
                // and 500.
                Assert.Equal(new[] { "3", Localization.Get("leaderboards me") + "PoroKing", "120" }, Row(1));
                Assert.Equal(new[] { "1", "Ace", "900" }, Row(2));
                Assert.Equal(new[] { "2", "Rival", "500" }, Row(3));
            }
            finally
            {
                // Later tests post nothing to the stopped server.
                UserData.hasLogined = false;
                // Stopping frees the port, and the next test starts its own server.
                poroServer.Stop();
            }
        }

        [Fact]
        public void TheBoardShowsItsFailureWhenTheRanksCannotBeHad()
        {
            server::PoroServer poroServer = new server::PoroServer();
            ServerSetting.urlPrefix = "http://127.0.0.1:" + poroServer.Start(0) + "/index.php?act=";
            // The server is stopped at once, so the prefix names a port with nothing behind it and
            // every request fails.
            poroServer.Stop();
            SetupHost.Start(1, BuildTitle);
            // A returning player with a saved nickname.
            UserData.nickname = "PoroKing";
            // With a saved nickname marked as set on the server, the button goes straight to the
            // board.
            UserData.bServerNameInit = true;
            // Hidden children of the board popup, found by name as BuildTitle made them.
            GameObject loading = boardPopup.transform.Find("loading symbol").gameObject, failure = boardPopup.transform.Find("failure label").gameObject;

            // Not signed in yet: the rank request is refused at once.
            UICamera.Notify(button, "OnClick", null);
            Assert.True(failure.activeSelf);
            // The refusal leaves no loading symbol behind.
            Assert.False(loading.activeSelf);
            UICamera.Notify(boardPopup.transform.Find("close button").gameObject, "OnClick", null);

            // Signed in, with the server down: the login request fails, then the rank request.
            SDKCall.instance.StartCoroutine(SDKCall.instance.login());
            // The "begin proto parse" line shows that the login request has gone out.
            Assert.True(StandIn.RunUntil(() => StandIn.log.Contains("begin proto parse"), 300));
            UICamera.Notify(button, "OnClick", null);
            // Right after the click the failure label is hidden while the request is pending; it
            // shows only once the request fails.
            Assert.False(failure.activeSelf);
            Assert.True(StandIn.RunUntil(() => failure.activeSelf, 300));
            Assert.False(loading.activeSelf);
        }

        [Fact]
        public void TheButtonStaysLockedUntilTheGameIsBeaten()
        {
            // Set before SetupHost.Start, since BuildTitle writes it to the stats key the button
            // reads.
            gamesBeaten = 0;
            SetupHost.Start(1, BuildTitle);
            UICamera.Notify(button, "OnClick", null);
            // The locked button shows the confirm message popup instead of the nickname popup.
            Assert.Equal(Enums.SecondaryPopupType.ConfirmMessage, PopupManager.instance.currentSecondaryPopup);
            Assert.Equal(Localization.Get("unlock infinite mode"), PopupCollection.instance.confirmMessagePopup.transform.Find("text").GetComponent<UILabel>().text);
            Assert.False(nickPopup.activeSelf);
        }

        string[] Row(int n)
        {
            Transform cell = grid.transform.Find("leaderboard cell " + n);
            // Returns the rank, name and score texts in that order; a missing cell throws rather
            // than returning empty.
            return new[] { "rank", "name", "score" }.Select(label => cell.Find(label).GetComponent<UILabel>().text).ToArray();
        }

        static T Call<T>(server::PoroServer poroServer, string act, object request)
        {
            MemoryStream body = new MemoryStream();
            // The non-generic serializer writes the request by its runtime type, as it is passed
            // as object.
            ProtoBuf.Serializer.NonGeneric.Serialize(body, request);
            // The server's reply bytes in retDB are decoded as the expected response type.
            return ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(poroServer.Handle(act, body.ToArray()).retDB));
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// The title screen's part for J11: the SDK object, the leaderboards button and the
        /// nickname and leaderboard popups (hidden).
        /// </summary>
        void BuildTitle()
        {
            // The games-beaten stat is written before the button is built, so it is there whenever
            // the button checks it.
            PlayerPrefs.SetInt("Stats-" + StatisticsManager.numTimesGameBeatenAsBlitzKey, gamesBeaten);
            PopupCollection popups = GameObject.Find("_ScreenAndPopupManager").GetComponent<PopupCollection>();
            // Gives SDKCall.instance an object, which the login coroutine runs on.
            new GameObject("SDK").AddComponent<SDKCall>();

            // Assigned into PopupCollection so the popup manager can show this object; hidden
            // below, so activeSelf tells whether it was opened.
            nickPopup = popups.nickNamePopup = new GameObject("nickname popup");
            nickPopup.AddComponent<UIInput>();
            NickNameUI nick = nickPopup.AddComponent<NickNameUI>();
            okButton = Child(nickPopup, "ok");
            nick.okButton = okButton.AddComponent<UIImageButton>();
            diceButton = Child(nickPopup, "dice");
            nick.diceButton = diceButton.AddComponent<UIButton>();
            nick.cancelButton = Child(nickPopup, "cancel").AddComponent<UIImageButton>();
            nickPopup.SetActive(false);

            // The board popup carries the children the board looks up by name: loading symbol,
            // failure label, close button, add friends text and scroll bar.
            boardPopup = popups.leaderboardsScreenPopup = new GameObject("leaderboards popup");
            Child(boardPopup, "loading symbol");
            Child(boardPopup, "failure label");
            Child(boardPopup, "close button").AddComponent<AchievementsLeaderboardsCloseButtonBehavior>();
            Child(Child(boardPopup, "add friends"), "text").AddComponent<UILabel>();
            Child(Child(boardPopup, "scroll bar area"), "scroll bar").AddComponent<UIScrollBar>();
            GameObject scrollView = Child(boardPopup, "scroll view");
            scrollView.AddComponent<UIScrollView>();
            grid = Child(scrollView, "grid");
            grid.AddComponent<UIWidget>();
            // The cell prefab has the rank, name and score labels that Row reads.
            GameObject cell = new GameObject("leaderboard cell");
            cell.AddComponent<UISprite>();
            foreach (string part in new[] { "divider 1", "divider 2" })
            {
                Child(cell, part).AddComponent<UISprite>();
            }
            foreach (string part in new[] { "rank", "name", "score" })
            {
                Child(cell, part).AddComponent<UILabel>();
            }
            // StandIn.Prefab turns the built cell into the prefab the grid copies for each rank,
            // named "leaderboard cell " plus its row number.
            grid.AddComponent<PopulateLeaderboardWindowGridBehavior>().leaderboardCellPrefab = StandIn.Prefab(cell);
            boardPopup.SetActive(false);

            // The button is built last, after both popups exist.
            button = new GameObject("leaderboards button");
            button.AddComponent<UIButton>();
            button.AddComponent<UISprite>();
            button.AddComponent<LeaderboardsButtonBehavior>();
        }
    }
}
