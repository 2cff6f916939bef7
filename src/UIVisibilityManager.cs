/*
 * Controls the in-game top UI bar: it shows the story or infinite mode unit to match the current
 * mode, points the camera's gold magnet at the gold icon, hides the item windows when no upgrades
 * are slotted, and slides the bar with its tween. Bar setup runs in Awake and after each scene
 * load, but only when the current level is the game screen.
 */
using UnityEngine;

public class UIVisibilityManager : MonoBehaviour
{
    private static UIVisibilityManager mInstance;

    private GameObject myObject;

    private TweenPosition uiTween;

    private GameObject storyUnit;
    private GameObject infiniteUnit;

    //getters
    public static UIVisibilityManager instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;

        myObject = this.gameObject;

        // Found by global name, while the mode units below are found by path under this object.
        uiTween = GameObject.Find("top ui bar").GetComponent<TweenPosition>();

        //retrieve our story and infinite mode units, then set them 
        Transform root = transform.Find("UI Panel/top ui bar") as Transform;

        storyUnit = root.Find("story unit").gameObject;
        infiniteUnit = root.Find("infinite unit").gameObject;

        if (ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX)
        {
            InitTopBar();
        }

        //disable item boxes if nothing is slotted
        if (UpgradeManager.instance.upgradeOne == 0
         && UpgradeManager.instance.upgradeTwo == 0)
        {
            // Both windows are hidden only when neither upgrade slot is filled, and this check
            // runs only in Awake.
            GameObject.Find("item 1 window").SetActive(false);
            GameObject.Find("item 2 window").SetActive(false);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX)
        {
            InitTopBar();
        }
    }

    //only does stuff on game ui
    void InitTopBar()
    {
        // Exactly one of the two units is active, following the infinite-mode flag.
        storyUnit.SetActive(!StartingGameInfoManager.isInfiniteMode);
        infiniteUnit.SetActive(StartingGameInfoManager.isInfiniteMode);

        CameraManager.instance.goldMagnetAnchor = GameObject.Find("gold unit").transform.Find("gold");
    }

    public void SetVisible(bool visible)
    {
        myObject.SetActive(visible);
    }

    public void TweenUIBar(bool forward = true)
    {
        if (forward)
        {
            // Resetting first makes every forward call replay from the start; the reverse plays
            // back from wherever the bar currently is.
            uiTween.ResetToBeginning();
            uiTween.PlayForward();
        }
        else
        {
            uiTween.PlayReverse();
        }
    }
}
