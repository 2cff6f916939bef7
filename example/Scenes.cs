// The host's part of the start (what Unity's scene and prefab assets hold): the preloader scene (build
// index 0) with its prefabs, and the title scene, built in code on the stand-in engine. Only engine
// assets are built here: objects, components, children and inspector settings; the game's scripts do
// the rest. The J1 test reuses these builders, and the other tests' scenes build the universal
// managers with them.
using UnityEngine;

public static class Scenes
{
    public static GameObject universalManagersPrefab;
    static GameObject notificationCardPrefab;
    static GameObject debugPanelPrefab;
    static GameObject transitionPanelPrefab;

    /// <summary>
    /// Unity loading the first scene: registers the preloader (0) and loads it, then registers the
    /// title scene under the index the game's Constants give it.
    /// </summary>
    public static void Start()
    {
        StandIn.RegisterScene(0, Preloader);
        StandIn.LoadScene(0);
        StandIn.RegisterScene(Constants.instance.TITLE_SCREEN_INDEX, Title);
    }

    /// <summary>
    /// The title scene is showing and its doors have opened.
    /// </summary>
    public static bool TitleReached()
    {
        return Constants.instance != null && Application.loadedLevel == Constants.instance.TITLE_SCREEN_INDEX
            && ScreenManager.instance != null && !ScreenManager.instance.isChangingScreens;
    }

    /// <summary>
    /// Scene 0: the text manager with the Chinese text, the SDK object, the UI root with its camera,
    /// the splash panels, and the object that creates the universal managers and runs the loading bar.
    /// </summary>
    public static void Preloader()
    {
        GameObject text = new GameObject("Text Manager");
        text.AddComponent<TextManager>()._localizationFiles = new[] { Resources.Load<TextAsset>("Zh_CN") };

        new GameObject("SDK").AddComponent<SDKCall>();

        Transform camera = UIRoot();

        GameObject splash = Child(camera, "Splashscreens");
        SplashScreenTransitionBehavior splashScreens = splash.AddComponent<SplashScreenTransitionBehavior>();
        splashScreens.splashScreenPanels = new[]
        {
            Child<UIPanel>(splash.transform, "publisher splash"),
            Child<UIPanel>(splash.transform, "studio splash"),
        };

        BuildPrefabs();
        Creator();
    }

    /// <summary>
    /// The title scene: its UI root and creator object (as every scene has), the popup manager with
    /// the confirm message popup, and the title panel with its buttons and side bar.
    /// </summary>
    public static void Title()
    {
        Transform camera = UIRoot();
        Creator();

        GameObject popups = new GameObject("_ScreenAndPopupManager");
        popups.AddComponent<ShowPopupsBehavior>();
        popups.AddComponent<PopupManager>();
        PopupCollection collection = popups.AddComponent<PopupCollection>();
        collection.confirmMessagePopup = Child(camera, "confirm message popup");
        Child<UILabel>(collection.confirmMessagePopup.transform, "text");
        collection.confirmMessagePopup.SetActive(false);

        Transform title = Child(camera, "Title Panel").transform;
        GameObject heading = Child(title, "title");
        heading.AddComponent<TweenAnchors>().enabled = false;
        heading.AddComponent<TweenScale>().enabled = false;

        GameObject play = Child(title, "play button");
        play.AddComponent<TweenAnchors>().enabled = false;
        play.AddComponent<UIButton>();
        play.AddComponent<TitleScreenPlayButtonBehavior>();

        GameObject infinite = Child(title, "infinite mode button");
        infinite.AddComponent<TweenAnchors>().enabled = false;
        infinite.AddComponent<UISprite>();
        infinite.AddComponent<UIButton>();
        infinite.AddComponent<TitleScreenInfiniteModeButtonBehavior>();

        Child<BoxCollider>(title, "retract options hit box").enabled = false;

        Transform normalButtons = Child(title, "normal buttons").transform;
        Child<UIButton>(normalButtons, "intro comic button").gameObject.AddComponent<TitleScreenIntroComicButtonBehavior>();
        Child<UIButton>(normalButtons, "tutorial button").gameObject.AddComponent<TitleScreenPlayTutorialButtonBehavior>();
        Child<TitleScreenOptionsButtonBehavior>(normalButtons, "options button");
        Child<TitleScreenInitialPlayButtonBehavior>(title, "initial play button");

        Transform sideBar = Child(title, "side bar").transform;
        sideBar.gameObject.AddComponent<TweenAnchors>().enabled = false;
        Transform arrow = Child(sideBar, "arrow button").transform;
        Child<TweenRotation>(arrow, "symbol").enabled = false;
        arrow.gameObject.AddComponent<TitleScreenSideBarArrowButtonBehavior>();

        title.gameObject.AddComponent<PopulateTitleScreenAssetsBehavior>();
    }

    /// <summary>
    /// "UI Root" with its child "Camera" (the UI camera); returns the camera's transform.
    /// </summary>
    public static Transform UIRoot()
    {
        GameObject root = new GameObject("UI Root");
        GameObject camera = Child(root.transform, "Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        return camera.transform;
    }

    /// <summary>
    /// The object holding CreateUniversalManagersScript and the (disabled) loading bar driver.
    /// </summary>
    public static void Creator()
    {
        GameObject creator = new GameObject("_CreateUniversalManagers");
        CreateUniversalManagersScript create = creator.AddComponent<CreateUniversalManagersScript>();
        create.universalManagersPrefab = universalManagersPrefab;
        create.notificationCardPrefab = notificationCardPrefab;
        create.debugPanelPrefab = debugPanelPrefab;
        create.transitionPanelPrefab = transitionPanelPrefab;
        PreloaderCheckToLoadGameBehavior loading = creator.AddComponent<PreloaderCheckToLoadGameBehavior>();
        loading.minDisplayTime = 1f;
        loading.enabled = false;
    }

    /// <summary>
    /// The four prefabs CreateUniversalManagersScript instantiates.
    /// </summary>
    public static void BuildPrefabs()
    {
        // The managers in the order their Awake / OnEnable need each other.
        GameObject managers = new GameObject("_UniversalManagers");
        managers.AddComponent<Constants>();
        managers.AddComponent<SettingsManager>();
        managers.AddComponent<SoftPauseScript>();
        managers.AddComponent<EventManager>();
        managers.AddComponent<ScreenManager>();
        managers.AddComponent<SaveDataManager>();
        managers.AddComponent<PrefabManager>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<BPRSoundManager>();
        managers.AddComponent<SocialGamingManager>();
        ChampionManager champions = managers.AddComponent<ChampionManager>();
        int numChampions = System.Enum.GetValues(typeof(Enums.PlayableChampions)).Length;
        champions.hasPurchasedChampion = new bool[numChampions];
        champions.hasPurchasedChampion[(int)Enums.PlayableChampions.Blitzcrank] = true;
        champions.hasShownNotificationForChampion = new bool[numChampions];
        champions.hasHadPerfectRunWithChampion = new bool[numChampions];
        UpgradeManager upgrades = managers.AddComponent<UpgradeManager>();
        upgrades.hasPurchasedUpgrade = new bool[System.Enum.GetValues(typeof(Enums.UpgradeNames)).Length];
        managers.AddComponent<CurrencyManager>();
        managers.AddComponent<PoroManager>();
        managers.AddComponent<ScoreManager>();
        managers.AddComponent<StatisticsManager>();
        managers.AddComponent<TutorialSequenceBehavior>().enabled = false;
        universalManagersPrefab = StandIn.Prefab(managers);

        GameObject notification = new GameObject("Notification Card Panel");
        notification.AddComponent<UIPanel>();
        GameObject card = Child(notification.transform, "card");
        Child<UISprite>(card.transform, "icon");
        Child<UILabel>(card.transform, "text");
        notification.AddComponent<NotificationsManager>();
        notificationCardPrefab = StandIn.Prefab(notification);

        // The log and frame counter are shown only in a debug build.
        GameObject debug = new GameObject("Debug Panel");
        debug.AddComponent<UIPanel>();
        GameObject log = Child(debug.transform, "log");
        log.AddComponent<UILabel>();
        log.AddComponent<DebugLogPanel>();
        log.SetActive(false);
        GameObject fps = Child(debug.transform, "fps");
        fps.AddComponent<UILabel>();
        fps.AddComponent<FPSCounter>().TIME_BETWEEN_UPDATES = 0.5f;
        fps.SetActive(false);
        debugPanelPrefab = StandIn.Prefab(debug);

        // The doors slide in from the sides to meet in the middle.
        GameObject transition = new GameObject("Transition Panel");
        transition.AddComponent<UIPanel>();
        transition.AddComponent<BoxCollider>().enabled = false;
        TweenPosition left = Child<TweenPosition>(transition.transform, "left half");
        left.from = new Vector3(-1200f, 0f, 0f);
        left.to = new Vector3(-300f, 0f, 0f);
        left.duration = 0.5f;
        left.enabled = false;
        TweenPosition right = Child<TweenPosition>(transition.transform, "right half");
        right.from = new Vector3(1200f, 0f, 0f);
        right.to = new Vector3(300f, 0f, 0f);
        right.duration = 0.5f;
        right.enabled = false;
        Child<UISprite>(transition.transform, "logo");
        Child<UIProgressBar>(transition.transform, "progress bar");
        Child<UILabel>(transition.transform, "text");
        ScreenTransitionManager doors = transition.AddComponent<ScreenTransitionManager>();
        doors.inCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        doors.outCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        doors.timeToWaitAfterDoorsCloseToTransition = 0.5f;
        transitionPanelPrefab = StandIn.Prefab(transition);
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static T Child<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }
}
