/*
 * Runs the two-door screen transition: StartTransitionIn closes the doors, a countdown then shows
 * the logo and progress bar and raises OnTransitionInFinished, and StartTransitionOut reopens
 * them. While the doors are closed, Update fills the progress bar from the public progress field
 * once the preloader scene has been seen, or otherwise from the assigned levelLoad, and lets the
 * scene activate when the bar reaches 0.99. The transitioningIn and transitioningOut flags decide
 * which of the two finish callbacks on the left tween acts. A box collider is switched on at the
 * start of a closing and off only after the doors have fully reopened.
 */
using System;
using UnityEngine;

public class ScreenTransitionManager : MonoBehaviour
{
    public delegate void EventHandler();
    /// <summary>
    /// Raised once per closing, 0.1 seconds after the loading UI appears.
    /// </summary>
    public event EventHandler OnTransitionInFinished;


    public AnimationCurve inCurve;
    public AnimationCurve outCurve;
    /// <summary>
    /// Seconds between the doors closing and the loading UI appearing.
    /// </summary>
    public float timeToWaitAfterDoorsCloseToTransition;
    TweenPosition leftTween;
    TweenPosition rightTween;
    UISprite logo;
    GameObject progressBarObj;
    UIProgressBar progressBar;
    GameObject txtObj;
    bool transitioningIn;
    bool transitioningOut;
    ShowPopupsBehavior showPopups;

    //actual loading stat
    [HideInInspector]
    public AsyncOperation levelLoad;
    /// <summary>
    /// Assigned from outside; cleared whenever this component is enabled or disabled, so each load
    /// has to set it again.
    /// </summary>
    [HideInInspector]
    public bool doorsAreClosed;
    /// <summary>
    /// Used instead of levelLoad once the preloader scene has been seen.
    /// </summary>
    [HideInInspector]
    public float progress;
    float currentTime;
    bool countdownToTransition;
    float currentCheckTime;
    /// <summary>
    /// Set the first frame the preloader is the loaded scene and cleared only by StartTransitionIn.
    /// </summary>
    bool wasLoadingFromPreloader;

    BoxCollider box;

    void Awake()
    {
        Transform root = transform;

        leftTween = root.Find("left half").GetComponent<TweenPosition>();
        rightTween = root.Find("right half").GetComponent<TweenPosition>();
        logo = root.Find("logo").GetComponent<UISprite>();
        progressBarObj = root.Find("progress bar").gameObject;
        txtObj = root.Find("text").gameObject;

        progressBar = progressBarObj.GetComponent<UIProgressBar>();

        // Both callbacks fire on every finish of the left half only and each checks its direction
        // flag; the right half has no callback, so completion is judged by the left tween alone.
        leftTween.onFinished.Add(new EventDelegate(this, "OnInFinished"));
        leftTween.onFinished.Add(new EventDelegate(this, "OnOutFinished"));

        box = GetComponent<BoxCollider>();
        if (!SeltenorSetting.isshowRioTitle )
        {
            logo.gameObject.SetActive(false);
        }

    }

    public void StartTransitionIn()
    {

        transitioningIn = true;
        transitioningOut = false;

        leftTween.animationCurve = rightTween.animationCurve = inCurve;

        leftTween.PlayForward();
        rightTween.PlayForward();

        logo.enabled = false;
        progressBarObj.SetActive(false);
        if (txtObj)
        {
            txtObj.SetActive(false);
        }

        if (progressBar)
            progressBar.value = 0.0f;

        doorsAreClosed = false;
        countdownToTransition = false;
        wasLoadingFromPreloader = false;

        BPRSoundManager.instance.PlaySound(Constants.instance.TRANSITION_DOORS_CLOSE_SOUND, 0.5f);

        // Stays enabled until OnOutFinished runs after the doors reopen.
        box.enabled = true;
    }

    void OnInFinished()
    {
        // Ignored when the tween finished while the doors were opening.
        if (transitioningIn)
        {
            doorsAreClosed = true;

            currentCheckTime = 0.0f;

            countdownToTransition = true;
            currentTime = 0.0f;
        }
    }

    void EnableLoadingUI()
    {
        if (!logo.enabled && SeltenorSetting.isshowRioTitle )
        {
            string logoSpriteName = "title-logo";

            // The sprite name always ends up as "title-logo-zh_CN".
            logoSpriteName += "-zh_CN";

            logo.spriteName = logoSpriteName;

            logo.enabled = true;
        }
        // These checks make the method act once per transition, even though HandleUpdate calls it
        // every frame after the wait.
        if (!progressBarObj.activeSelf)
        {
            progressBarObj.SetActive(true);
            progressBar.value = 0.0f;
            if (txtObj)
            {
                txtObj.SetActive(true);
            }
        }
    }

    void FinishTransitionIn()
    {
        if (OnTransitionInFinished != null)
            OnTransitionInFinished();

        countdownToTransition = false;
    }

    void OnEnable()
    {
        levelLoad = null;
    }

    void OnDisable()
    {
        levelLoad = null;
    }

    void Update()
    {
        HandleUpdate();
    }

    void HandleUpdate()
    {
        if (doorsAreClosed)
        {
            currentCheckTime += Time.deltaTime;

            if (Application.loadedLevel == Constants.instance.PRELOADER_SCREEN_INDEX)
            {
                wasLoadingFromPreloader = true;
            }

            if (wasLoadingFromPreloader)
            {
                // The 1.11 scale matters because AsyncOperation.progress stops at 0.9 while scene
                // activation is held back: 0.9 × 1.11 = 0.999, which passes the 0.99 check below.
                progressBar.value = (progress * 1.11f).Round(3);
            }
            else
            {
                if (levelLoad != null)
                {
                    progressBar.value = (levelLoad.progress * 1.11f).Round(3);
                }
                else if (currentCheckTime >= 2)
                {
                    progressBar.value = UnityEngine.Random.Range(0.0f, 1.0f);

                    Debug.Log("****************ERROR!!! LEVEL LOAD IS NULL!!****************");
                }
            }

            // Releasing activation is what lets the held load complete; with no levelLoad nothing
            // happens here.
            if (progressBar.value >= 0.99f)
            {
                if (levelLoad != null)
                    levelLoad.allowSceneActivation = true;
            }
        }

        if (countdownToTransition)
        {
            currentTime += Time.deltaTime;
            // Example: with a wait of 1 second, the loading UI appears at 1.0 s and the event
            // fires at 1.1 s, after which the countdown stops.
            if (currentTime >= timeToWaitAfterDoorsCloseToTransition)
            {
                EnableLoadingUI();
            }

            if (currentTime >= (timeToWaitAfterDoorsCloseToTransition + 0.1f))
            {
                FinishTransitionIn();
            }
        }

    }


    public void StartTransitionOut()
    {
        logo.enabled = false;
        progressBarObj.SetActive(false);
        if (txtObj)
        {
            txtObj.SetActive(false);
        }

        // The manager object is looked up by name on each call.
        showPopups = GameObject.Find("_ScreenAndPopupManager").GetComponent<ShowPopupsBehavior>() as ShowPopupsBehavior;

        // Steps run roughly 1/30 s apart: pause and game-over popups on, then off with the next
        // popups handed over, then the doors open.
        Invoke("InitPopups", 0.033f);
        Invoke("HidePopups", 0.067f);
        Invoke("TransitionOut", 0.1f);
    }

    void ShowPopups(bool active)
    {
        if (PopupCollection.instance.pausePopup != null)
            showPopups.mySetActiveRecursively(PopupCollection.instance.pausePopup, active);
        if (PopupCollection.instance.gameOverPopup != null)
            showPopups.mySetActiveRecursively(PopupCollection.instance.gameOverPopup, active);

    }

    //shows the appropriate popup (needed for transition back to frontend);
    void InitPopups()
    {
        ShowPopups(true);
    }

    void HidePopups()
    {
        ShowPopups(false);

        // Hands the pending popups to PopupManager and resets them to None so they apply to this
        // screen change only.
        PopupManager.instance.currentPopup = ScreenManager.instance.popupToStartNextScreenOn;
        PopupManager.instance.currentSecondaryPopup = ScreenManager.instance.secondaryPopupToStartNextScreenOn;

        ScreenManager.instance.popupToStartNextScreenOn = Enums.PopupType.None;
        ScreenManager.instance.secondaryPopupToStartNextScreenOn = Enums.SecondaryPopupType.None;
    }


    void TransitionOut()
    {
        transitioningIn = false;
        transitioningOut = true;

        leftTween.animationCurve = rightTween.animationCurve = outCurve;

        leftTween.PlayReverse();
        rightTween.PlayReverse();

        // Stops the progress-bar updates in HandleUpdate.
        doorsAreClosed = false;

        BPRSoundManager.instance.PlaySound(Constants.instance.TRANSITION_DOORS_OPEN_SOUND, 0.5f);
    }

    void OnOutFinished()
    {
        if (transitioningOut)
        {
            // Marks the screen change as done only when the doors have finished opening.
            ScreenManager.instance.isChangingScreens = false;
            box.enabled = false;

        }
    }

}
