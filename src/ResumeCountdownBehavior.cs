/*
 * Shows a resume countdown while the game is frozen, then a go message, then restores the game's
 * time scale and soft-pause state and clears the popup. Timing uses real time because
 * Time.timeScale is held at 0. timeFactor speeds up the count: each displayed digit lasts
 * 1/timeFactor real seconds, matching the tween durations.
 */
using UnityEngine;

public class ResumeCountdownBehavior : MonoBehaviour
{
    public float timeToCountdown;
    public float timeToSayGo;
    /// <summary>
    /// Countdown speed multiplier; timeToCountdown 3 with timeFactor 2 shows 3, 2 and 1 for half a
    /// real second each.
    /// </summary>
    public float timeFactor;
    public float countdownScaleStart;
    public float countdownScaleEnd;
    public float countdownAlphaStart;
    public float countdownAlphaEnd;
    public float goScaleStart;
    public float goScaleEnd;
    public float goAlphaStart;
    public float goAlphaEnd;
    private UILabel label;
    private TweenScale scaleTween;
    private TweenAlpha alphaTween;
    private float currentTime;
    /// <summary>
    /// False while digits are shown; true during the go phase, when currentTime instead measures
    /// the time left for the go message.
    /// </summary>
    private bool hasCountedDown;
    private float lastTime;

	private void Awake()
	{
        label = GetComponent<UILabel>();
        scaleTween = GetComponent<TweenScale>();
        alphaTween = GetComponent<TweenAlpha>();
	}

    private void OnEnable()
    {
        label.text = Mathf.CeilToInt(timeToCountdown).ToString();
        currentTime = timeToCountdown;
        hasCountedDown = false;
        scaleTween.from = new Vector3(countdownScaleStart, countdownScaleStart, 1.0f);
        scaleTween.to = new Vector3(countdownScaleEnd, countdownScaleEnd, 1.0f);
        scaleTween.duration = 1.0f / timeFactor;
        scaleTween.ResetToBeginning();
        scaleTween.PlayForward();
        alphaTween.from = countdownAlphaStart;
        alphaTween.to = countdownAlphaEnd;
        alphaTween.duration = 1.0f / timeFactor;
        alphaTween.ResetToBeginning();
        alphaTween.PlayForward();

        // With time frozen, Time.deltaTime is of no use here, so elapsed time is measured from
        // realtimeSinceStartup against lastTime.
        Time.timeScale = 0;
        SoftPauseScript.softPaused = true;
        lastTime = Time.realtimeSinceStartup;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

	private void SoftUpdate(GameObject dispatcher)
	{
        float lastFrameTime = Time.realtimeSinceStartup - lastTime;
        currentTime -= (lastFrameTime * timeFactor);
        if (!hasCountedDown)
        {
            int iCurrentTime = Mathf.CeilToInt(currentTime);
            // The previous digit is read back from the label, so the label must hold a plain
            // integer until the go phase starts.
            int iPreviousTime = int.Parse(label.text);
            if (iCurrentTime != iPreviousTime)
            {
                // Each new digit restarts both tweens; reaching 0 switches to the go text and
                // reuses currentTime as the go timer, starting from timeToSayGo.
                if (iCurrentTime > 0)
                {
                    label.text = iCurrentTime.ToString();
                    scaleTween.ResetToBeginning();
                    alphaTween.ResetToBeginning();
                    scaleTween.PlayForward();
                    alphaTween.PlayForward();
                }
                else
                {
                    label.text = Localization.Get("go text");
                    currentTime = timeToSayGo;
                    hasCountedDown = true;
                    scaleTween.from = new Vector3(goScaleStart, goScaleStart, 1.0f);
                    scaleTween.to = new Vector3(goScaleEnd, goScaleEnd, 1.0f);
                    scaleTween.ResetToBeginning();
                    scaleTween.PlayForward();
                    alphaTween.from = goAlphaStart;
                    alphaTween.to = goAlphaEnd;
                    alphaTween.ResetToBeginning();
                    alphaTween.PlayForward();
                }
            }
        }
        else if (currentTime <= 0)
        {
            // Once the go message has run out, time scale and soft-pause state are restored from
            // the values saved in GameManager.
            Time.timeScale = GameManager.instance.currentTimeScale * GameManager.instance.gameTimeScale;
            SoftPauseScript.softPaused = GameManager.instance.wasSoftPaused;
            PopupManager.instance.currentPopup = Enums.PopupType.None;
        }

        // Updated after every frame so the next frame measures only its own real elapsed time.
        lastTime = Time.realtimeSinceStartup;
	}
}
