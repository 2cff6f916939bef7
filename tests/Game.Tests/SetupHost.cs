using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Builds, as the preloader's universal managers and the setup screen's scene would hold them, the
    /// objects the setup screen, title and comic tests need (art and sound are placeholders).
    /// </summary>
    public static class SetupHost
    {
        public static GameObject Child(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            return go;
        }

        public static T Child<T>(Transform parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        public static void Click(GameObject go)
        {
            UICamera.Notify(go, "OnClick", null);
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = GameObject.Find(parts[0]);
            return parts.Length == 1 ? root : root.transform.FindChildRecursive(parts[1]).gameObject;
        }

        /// <summary>
        /// A fresh engine with its save in a new folder, and scene index starting on its builder; the
        /// sounds and the save are loaded as the preloader's managers load them.
        /// Blitzcrank is owned; champion prices are 100 × (index + 1), upgrade prices 50 × index.
        /// </summary>
        public static void Start(int index, System.Action screen)
        {
            StandIn.Reset();
            string save = Path.Combine(Path.GetTempPath(), "setup-tests-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(save);
            StandIn.persistentDataPath = save;
            StandIn.Reset();
            for (int i = 1; i <= 4; i++)
            {
                int level = i;
                Register(level, () => new GameObject("screen " + level));
            }
            StandIn.RegisterScene(index, () => { Managers(); Popups(); screen(); });
            StandIn.LoadScene(index);
            BPRSoundManager.instance.InitializeDictionaries();
            SaveDataManager.instance.LoadSaveData(true, true);
            StandIn.Step();
        }

        /// <summary>
        /// The UI root and the universal managers as the example's scenes create them, with the shop's prices.
        /// </summary>
        private static void Managers()
        {
            Scenes.UIRoot();
            Scenes.BuildPrefabs();
            Prices();
            Scenes.Creator();
        }

        /// <summary>
        /// A fresh engine with its save in a new folder holding what save writes, started as Unity starts the game:
        /// the example's preloader (with the shop's prices), which loads the save and signs in, then the title.
        /// </summary>
        public static void StartFromPreloader(System.Action save)
        {
            StandIn.Reset();
            StandIn.persistentDataPath = Path.Combine(Path.GetTempPath(), "setup-tests-" + System.Guid.NewGuid().ToString("N"));
            StandIn.Reset();
            save();
            StandIn.RegisterScene(0, () => { Scenes.Preloader(); Prices(); });
            StandIn.LoadScene(0);
            StandIn.RegisterScene(Constants.instance.TITLE_SCREEN_INDEX, Scenes.Title);
        }

        /// <summary>
        /// The shop's prices on the universal managers' prefab.
        /// </summary>
        private static void Prices()
        {
            GameObject managers = Scenes.universalManagersPrefab;
            int[] prices = managers.GetComponent<ChampionManager>().championPrices = new int[System.Enum.GetValues(typeof(Enums.PlayableChampions)).Length];
            for (int i = 0; i < prices.Length; i++)
            {
                prices[i] = 100 * (i + 1);
            }
            managers.GetComponent<UpgradeManager>().upgradePrices = new[] { 0, 50, 100, 150, 200, 250 };
        }

        /// <summary>
        /// The child at path under parent, making the missing links.
        /// </summary>
        public static GameObject ChildPath(Transform parent, string path)
        {
            foreach (string name in path.Split('/'))
            {
                Transform child = parent.Find(name);
                parent = child != null ? child : Child(parent, name).transform;
            }
            return parent.gameObject;
        }

        /// <summary>
        /// The game screen entered directly (the first scene): placeholder prefabs for what the game
        /// and champion managers spawn, the run's managers (the background's without its art), and the game-over popup with its results
        /// panel (shown, so that it wakes as the scene's transition shows it once; the caller hides it).
        /// </summary>
        public static void GameScreen(bool infinite)
        {
            foreach (string name in new[] { "blitzcrank", "gameScreenBackground", "bossTitleCardNGUI", "bossTitleCardNGUI-zh_CN", "levelTitleCard", "baronNasher" })
            {
                GameObject prefab = new GameObject(name);
                prefab.AddComponent<FollowTargetScript>();
                StandIn.RegisterPrefab(name, StandIn.Prefab(prefab));
            }
            new GameObject("camera target");
            new GameObject("Boss Title Card Panel");
            new GameObject("level title card unit");
            GameObject game = new GameObject("_GameManagers");
            game.AddComponent<EndGameBehavior>().enabled = false;
            game.AddComponent<BackgroundManager>();
            game.AddComponent<LaneManager>().summonBoss = true;
            GameManager manager = game.AddComponent<GameManager>();
            manager.gameTimeScale = 1f;
            manager.isInfiniteMode = infinite;

            ResultsPopup();
        }

        /// <summary>
        /// The game-over popup: the results panel's tallies and buttons (alerts off), shown.
        /// </summary>
        public static GameObject ResultsPopup()
        {
            Transform panel = Child(new GameObject("results popup").transform, "results panel").transform;
            foreach (string tally in new[] { "score area/gold collected/number", "score area/breakthrough bonuses/number", "score area/boss streak bonuses/number",
                "score area/current gold/label", "top bar/total gold/label", "poros saved area/poros" })
            {
                GameObject label = ChildPath(panel, tally);
                label.AddComponent<UILabel>();
                label.AddComponent<TallyTextBehavior>().enabled = false;
            }
            foreach (string button in new[] { "achievements button", "leaderboards button", "main menu button" })
            {
                GameObject buttonObject = ChildPath(panel, "buttons/" + button);
                buttonObject.AddComponent<UISprite>();
                buttonObject.AddComponent<UIButton>();
                Child(buttonObject.transform, "shop alert").SetActive(false);
            }
            ChildPath(panel, "buttons/play again button");
            ChildPath(panel, "buttons/shop button").AddComponent<ResultsScreenShopButtonBehavior>();
            SetGameOverScreenInfoBehavior info = panel.parent.gameObject.AddComponent<SetGameOverScreenInfoBehavior>();
            info.timeToArriveAtEndValue = 2f;
            info.enabled = false;
            return panel.parent.gameObject;
        }

        /// <summary>
        /// A screen other than the first: its builder with the scene's popups.
        /// </summary>
        public static void Register(int index, System.Action screen)
        {
            StandIn.RegisterScene(index, () => { Popups(); screen(); });
        }

        /// <summary>
        /// Each screen's "_ScreenAndPopupManager" with the popups the tests open.
        /// </summary>
        private static void Popups()
        {
            GameObject popups = new GameObject("_ScreenAndPopupManager");
            popups.AddComponent<ShowPopupsBehavior>();
            popups.AddComponent<PopupManager>();
            PopupCollection collection = popups.AddComponent<PopupCollection>();
            collection.confirmMessagePopup = Child(popups.transform, "confirm message popup");
            Child<UILabel>(collection.confirmMessagePopup.transform, "text");
            collection.confirmMessagePopup.SetActive(false);
            collection.selectItemPopup = Child(popups.transform, "select item popup");
            foreach (string name in new[] { "buy button", "equip one button", "equip two button", "close button" })
            {
                Child(collection.selectItemPopup.transform, name);
            }
            Child<UILabel>(collection.selectItemPopup.transform, "name");
            Child<UILabel>(collection.selectItemPopup.transform, "price");
            Child<UISprite>(collection.selectItemPopup.transform, "icon");
            collection.selectItemPopup.SetActive(false);
            collection.gameOverPopup = Child(popups.transform, "game over popup");
            collection.gameOverPopup.SetActive(false);
        }

        /// <summary>
        /// The setup screen: the map window with a button per area, and the champion and item windows.
        /// </summary>
        public static void SetupScreen()
        {
            Transform root = new GameObject("Setup Panel").transform;

            Transform map = Child(root, "map window").transform;
            Child(map, "back button");
            Child(map, "start button");
            foreach (Enums.BackgroundAreas area in System.Enum.GetValues(typeof(Enums.BackgroundAreas)))
            {
                Transform button = Child(map, area.ToString()).transform;
                Child<UISprite>(button, "portrait");
                Child<UILabel>(button, "text");
                Child<UISprite>(button, "frame");
                button.gameObject.AddComponent<SetupScreenSetUpMapButtonBehavior>();
            }
            map.gameObject.AddComponent<SetupScreenSetMapButtonsBehavior>();

            Transform windows = Child(root, "character windows").transform;
            Child(windows, "map button");
            Child(windows, "item callout");
            Transform wrapper = Child(windows, "wrapper").transform;
            float x = 0f;
            foreach (Enums.BasePlayableChampions champion in System.Enum.GetValues(typeof(Enums.BasePlayableChampions)))
            {
                Child(wrapper, champion.ToString().ToLower()).transform.localPosition = new Vector3(x, 0f, 0f);
                x += 400f;
            }
            foreach (Enums.PlayableChampions champion in System.Enum.GetValues(typeof(Enums.PlayableChampions)))
            {
                Transform window = wrapper.Find(ChampionWindow(champion));
                Transform button = Child(window, champion.ToString()).transform;
                Child<UILabel>(button, "name");
                Child<UILabel>(button, "price");
                Child(button, "lock");
                Child<UISprite>(button, "frame");
            }
            wrapper.gameObject.AddComponent<TweenPosition>().enabled = false;
            wrapper.gameObject.AddComponent<SetupScreenMoveCharacterWindowsBehavior>();
            wrapper.gameObject.AddComponent<SetupScreenSetUpChampionButtonsBehavior>();

            Transform items = Child(windows, "items").transform;
            for (int i = 1; i < 6; i++)
            {
                Child<UILabel>(Child(items, ((Enums.UpgradeNames)i).ToString()).transform, "price");
            }
            Child(items, "reset upgrades button").AddComponent<ResetUpgradesButtonBehavior>();
            items.gameObject.AddComponent<SetupScreenSetUpItemButtonsBehavior>();

            Transform bottomBar = Child(root, "bottom bar").transform;
            Child(bottomBar, "character button").AddComponent<SetupScreenBottomBarCharacterButtonBehavior>().enabled = false;
            Child(bottomBar, "item one button").AddComponent<SetupScreenBottomBarItemButtonBehavior>().enabled = false;
            Child<UILabel>(bottomBar, "total gold").gameObject.AddComponent<SetTotalGoldTextBehavior>();

            root.gameObject.AddComponent<SetupScreenWindowManager>();
        }

        private static string ChampionWindow(Enums.PlayableChampions champion)
        {
            string name = champion.ToString().ToLower();
            if (name.Contains("thresh")) return "thresh";
            if (name.Contains("nautilus")) return "nautilus";
            if (name == "urf") return "urf";
            return "blitz";
        }
    }
}
