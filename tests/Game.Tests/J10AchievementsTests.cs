using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J10: catches in a run complete an achievement, which shows its notification card and is
    /// saved, while a stun keeps a no-stun streak from completing; the achievements button opens
    /// the list, newly completed first, with progress and the completed/total count, and its share
    /// button shares one.
    /// </summary>
    public class J10AchievementsTests
    {
        GameObject achievementsButton, shareButton, grid;
        UILabel cardText, totals;

        [Fact]
        public void CatchesCompleteAnAchievementThatTheWindowListsAndShares()
        {
            SetupHost.Start(1, BuildTitle);
            BPRAchievement mustache = Find(Enums.AchievementType.CatchMustachePoro);
            BPRAchievement noStun = Find(Enums.AchievementType.CatchPorosOneGameNoStun);

            // 160 catches in one game, the first 25 of mustached poros, with a stun after the 100th:
            // as PoroCollisionBehavior counts a catch and queues its event, and StunnedBehavior its.
            for (int i = 0; i < 160; i++)
            {
                if (i == 100)
                {
                    EventManager.instance.QueueEvent(new PlayerStunnedEvent());
                    StandIn.Step();
                }
                PoroManager.instance.whitePorosCaught++;
                EventManager.instance.QueueEvent(new PoroCaughtEvent(3, Enums.SpecialPoroType.White, i < 25, false, false));
                StandIn.Step();
            }
            StandIn.Step();

            Assert.True(mustache.completed);
            Assert.True(mustache.newlyComplete);
            Assert.Equal("布隆在哪", mustache.title);
            Assert.Equal(mustache.title, cardText.text);
            Assert.True(cardText.transform.parent.gameObject.activeSelf);
            Assert.True(SaveDataManager.instance.GetBool("Achievementwhere's braum when you need himCompleted", false));
            Assert.False(noStun.completed);

            UICamera.Notify(achievementsButton, "OnClick", null);
            int total = AchievementsManager.achievements.Count;
            Assert.NotNull(grid.transform.Find("achievement " + total));
            Assert.Equal(mustache.title, Row(1, "title"));
            Assert.True(grid.transform.Find("achievement 1").Find("shop alert").gameObject.activeSelf);
            int noStunRow = AchievementsManager.sortedAchievements.IndexOf(noStun) + 1;
            Assert.Equal("在一局中不被眩晕连续抓到150只魄罗\n60 / 150", Row(noStunRow, "description"));
            Assert.Equal("1/" + total, totals.text);

            // Sharing hands a screenshot and the achievement text to the share service.
            UICamera.Notify(shareButton, "OnClick", null);
            StandIn.Run(2);
            Assert.Contains(StandIn.log, line => line.StartsWith("UMeng share") && line.Contains("我获得了一个新成就！") && line.Contains("Sceenshot.png"));
            Assert.True(File.Exists(Path.Combine(StandIn.persistentDataPath, "Sceenshot.png")));

            // A fresh load reads the completion back from the save.
            AchievementsManager.LoadAchievements();
            Assert.True(Find(Enums.AchievementType.CatchMustachePoro).completed);
            Assert.False(Find(Enums.AchievementType.CatchPorosOneGameNoStun).completed);
        }

        static BPRAchievement Find(Enums.AchievementType type)
        {
            return AchievementsManager.achievements.Find(a => a.type == type);
        }

        string Row(int n, string label)
        {
            return grid.transform.Find("achievement " + n).Find(label).GetComponent<UILabel>().text;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// The title's text manager, the notification card panel, and the title screen's
        /// achievements button with its window (hidden).
        /// </summary>
        void BuildTitle()
        {
            new GameObject("Text Manager").AddComponent<TextManager>()._localizationFiles = new[] { Resources.Load<TextAsset>("Zh_CN") };
            PopupCollection popups = GameObject.Find("_ScreenAndPopupManager").GetComponent<PopupCollection>();

            GameObject panel = new GameObject("Notification Card Panel");
            GameObject card = Child(panel, "card");
            Child(card, "icon").AddComponent<UISprite>();
            cardText = Child(card, "text").AddComponent<UILabel>();
            panel.AddComponent<NotificationsManager>().timeToShowCard = 3f;

            GameObject window = popups.achievementsScreenPopup = new GameObject("achievements popup");
            totals = Child(window, "totals").AddComponent<UILabel>();
            totals.gameObject.AddComponent<SetAchievementTotalsTextBehavior>();
            GameObject scrollView = Child(window, "scroll view");
            scrollView.AddComponent<UIScrollView>().verticalScrollBar = Child(window, "scroll bar").AddComponent<UIScrollBar>();
            grid = Child(scrollView, "grid");
            grid.AddComponent<UIGrid>();
            grid.AddComponent<UIWidget>();
            GameObject row = new GameObject("achievement");
            row.AddComponent<UIWidget>();
            Child(row, "title").AddComponent<UILabel>();
            Child(row, "description").AddComponent<UILabel>();
            Child(row, "icon").AddComponent<UISprite>();
            Child(row, "shop alert");
            grid.AddComponent<PopulateAchievementWindowGridBehavior>().achievementWindowPrefab = StandIn.Prefab(row);
            shareButton = Child(window, "share button");
            shareButton.AddComponent<AchievementShareButton>();
            window.SetActive(false);

            achievementsButton = new GameObject("achievements button");
            achievementsButton.AddComponent<AchievementsButtonBehavior>();
        }
    }
}
