using UnityEngine;

/// <summary>
/// Knows which screen (scene build index) is showing and changes screens behind the transition
/// doors. It sits on the universal managers, which it keeps across scene loads together with the
/// "Transition Panel".
/// </summary>
public class ScreenManager : MonoBehaviour
{
    private static ScreenManager mInstance;
    public static ScreenManager instance { get { return mInstance; } }

    [HideInInspector]
    public int currentLevelIndex;
    /// <summary>
    /// -1 for the first screen the process shows; after a change, the index of the screen left.
    /// </summary>
    [HideInInspector]
    public int previousLevelIndex;
    /// <summary>
    /// Set by ChangeScreen; cleared by the transition manager once the doors are open again.
    /// </summary>
    [HideInInspector]
    public bool isChangingScreens;
    [HideInInspector]
    public ScreenTransitionManager transitionManager;
    /// <summary>
    /// Applied (and reset) by the transition manager when the next screen's doors open.
    /// </summary>
    [HideInInspector]
    public Enums.PopupType popupToStartNextScreenOn;
    [HideInInspector]
    public Enums.SecondaryPopupType secondaryPopupToStartNextScreenOn;

    private int levelToLoad;
    private bool useTransition;
    private bool holdActivation;

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(transform.root.gameObject);

        currentLevelIndex = Application.loadedLevel;
        previousLevelIndex = -1;

        GameObject transitionPanel = GameObject.Find("Transition Panel");
        if (transitionPanel != null)
        {
            transitionManager = transitionPanel.GetComponent<ScreenTransitionManager>();
            DontDestroyOnLoad(transitionPanel);
        }
    }

    /// <summary>
    /// With transition, the doors close first (unless they already are, as on the preloader), then
    /// the scene loads asynchronously and the doors open after it has loaded. With async the scene
    /// is activated only when the transition's loading bar is full. Without transition the scene
    /// loads at once. Time runs again at normal speed, since screens change from paused popups.
    /// </summary>
    public void ChangeScreen(int levelIndex, bool transition, bool async = false)
    {
        isChangingScreens = true;
        Time.timeScale = 1f;

        levelToLoad = levelIndex;
        useTransition = transition;
        holdActivation = async;

        if (!transition || transitionManager.doorsAreClosed)
        {
            LoadLevel();
        }
        else
        {
            transitionManager.OnTransitionInFinished += OnDoorsClosed;
            transitionManager.StartTransitionIn();
        }
    }

    private void OnDoorsClosed()
    {
        transitionManager.OnTransitionInFinished -= OnDoorsClosed;
        LoadLevel();
    }

    private void LoadLevel()
    {
        previousLevelIndex = currentLevelIndex;
        currentLevelIndex = levelToLoad;

        if (useTransition)
        {
            transitionManager.levelLoad = Application.LoadLevelAsync(levelToLoad);
            transitionManager.levelLoad.allowSceneActivation = !holdActivation;
        }
        else
        {
            Application.LoadLevel(levelToLoad);
        }
    }

    /// <summary>
    /// The soft pause of the screen left behind ends with it.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        SoftPauseScript.softPaused = false;

        if (useTransition)
        {
            transitionManager.StartTransitionOut();
        }
        else
        {
            isChangingScreens = false;
        }
    }
}
