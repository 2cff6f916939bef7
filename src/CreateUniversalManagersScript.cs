/*
 * Bootstraps a scene: it creates the notification, debug and transition panels and the universal
 * managers object, each only if no object with that name exists yet. The polling in Update stays
 * enabled only when fresh managers were made on the preloader screen. It waits for each of the
 * prefab, sound and save-data manager singletons, initialises each one once as it appears, and
 * waits for the splash screens to finish. Then it starts a transition in. When that transition
 * finishes, it either starts an SDK login when the internet is reachable or hands off to
 * PreloaderCheckToLoadGameBehavior.
 */
using UnityEngine;

public class CreateUniversalManagersScript : MonoBehaviour
{
	// Public Variables /////////
	public GameObject 	    universalManagersPrefab;
	public GameObject		notificationCardPrefab;
	public GameObject		debugPanelPrefab;
	public GameObject       transitionPanelPrefab;
	//////////////////////////////

	//Private Variables
    bool hasStartedPrefabs;
    bool hasStartedSounds;
	bool hasStartedSaveData;
    SplashScreenTransitionBehavior splashScreenTransition;
    float currentTime;

	//Static Variables
	public static CreateUniversalManagersScript instance;

	void Awake()
	{
		instance = this;

        // The panels are parented to the Camera child of the UI Root object, so a scene without
        // either one throws here.
        Transform cameraTranform = GameObject.Find("UI Root").transform.Find("Camera");

        GameObject notificationCard = GameObject.Find("Notification Card Panel");
        if (notificationCard == null)
        {
            notificationCard = Instantiate(notificationCardPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            notificationCard.name="Notification Card Panel";
            notificationCard.transform.parent = cameraTranform;
            notificationCard.transform.localScale = Vector3.one;
            // The negative local z places the notification card in front of the other UI under the
            // same camera.
            notificationCard.transform.localPosition =new Vector3(0,0,-50);
        }

        GameObject debugPanel = GameObject.Find("Debug Panel");
        if (debugPanel == null)
        {
            debugPanel = Instantiate(debugPanelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            debugPanel.name ="Debug Panel";
            debugPanel.transform.parent = cameraTranform;
            debugPanel.transform.localScale=Vector3.one;
        }

        GameObject transitionPanel = GameObject.Find("Transition Panel");
        if (transitionPanel == null)
        {
            transitionPanel = Instantiate(transitionPanelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            transitionPanel.name ="Transition Panel";
        }

		GameObject universalManagers = GameObject.Find("_UniversalManagers");
		if(universalManagers == null)
		{
			GameObject newUniversalManagers = Instantiate(universalManagersPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			newUniversalManagers.name = "_UniversalManagers";
            // Update only runs on the first creation of the managers on the preloader screen; in
            // every other case the component is disabled straight after Awake.
            if (ScreenManager.instance.currentLevelIndex == Constants.instance.PRELOADER_SCREEN_INDEX)
            {
                this.enabled = true;
            }
            else
            {
                this.enabled = false;
            }
		}
		else
		{
			this.enabled = false;
		}
	}

    void Start()
    {
        splashScreenTransition = GameObject.Find("Splashscreens").GetComponent<SplashScreenTransitionBehavior>();
    }
		
    void OnEnable()
    {
        // The flags and timer are reset each time the component is enabled, so initialisation can
        // run again on a later enable.
        hasStartedPrefabs = false;
        hasStartedSounds = false;
		hasStartedSaveData = false;
        currentTime = 0;
    }

    void Update()
    {
        currentTime += Time.deltaTime;

        // Each manager is initialised as soon as its singleton exists, independently of the
        // others, and its flag keeps that to one call.
        if (PrefabManager.instance != null && hasStartedPrefabs == false)
        {
            hasStartedPrefabs = true;
            PrefabManager.instance.Initialize();
        }

        if (BPRSoundManager.instance != null && hasStartedSounds == false)
        {
            hasStartedSounds = true;
            BPRSoundManager.instance.InitializeDictionaries();
        }

		if(SaveDataManager.instance != null && hasStartedSaveData == false)
		{
			hasStartedSaveData = true;
			SaveDataManager.instance.LoadSaveData(true, true);
		}

        // All three initialisations and a finished splash transition are required. If
        // ScreenManager is missing, the check simply repeats next frame.
        if (hasStartedPrefabs && hasStartedSounds && hasStartedSaveData && splashScreenTransition.isComplete)
        {
            if (ScreenManager.instance != null)
            {
                // Disabling before subscribing keeps Update from starting the transition or adding
                // the handler a second time.
                this.enabled = false;
                ScreenManager.instance.transitionManager.OnTransitionInFinished += StartLoadingProcess;
                ScreenManager.instance.transitionManager.StartTransitionIn();
                SocialGamingManager.instance.Initialize();
            }
        }
    }

    void OnDestroy()
    {
        instance = null;
        Debug.Log("create is destroyed");
    }

    private void StartLoadingProcess()
    {
        // Unsubscribing stops later transitions from restarting the loading process.
        ScreenManager.instance.transitionManager.OnTransitionInFinished -= StartLoadingProcess;
        if(ProtoParse.IsInternetReachable())
        {
            Debug.Log("unity start To Log： internet is reachable111111");
            StartCoroutine(SDKCall.instance.login());
        }
        else
        {
            doLoadGoToGame();
        }

    }

    public void doLoadGoToGame()
    {
        GetComponent<PreloaderCheckToLoadGameBehavior>().enabled = true;
    }

}
