using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The background shown when an uppercut defeats a boss: the game is soft-paused while the "flash"
/// child and the streak children play for timeToShow real seconds, then play resumes and the player
/// finishes the uppercut.
/// </summary>
public class PunchEffectBackgroundManager : MonoBehaviour
{
    private static PunchEffectBackgroundManager mInstance;
    public static PunchEffectBackgroundManager instance { get { return mInstance; } }

    public float timeToShow;

    private PunchEffectBackgroundFlashBehavior flash;
    private List<PunchEffectBackgroundStreakBehavior> streaks;
    private float currentTime;

    void Awake()
    {
        mInstance = this;

        flash = transform.Find("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();
        streaks = new List<PunchEffectBackgroundStreakBehavior>();
        for (int i = 0; i < transform.childCount; i++)
        {
            PunchEffectBackgroundStreakBehavior streak = transform.GetChild(i).GetComponent<PunchEffectBackgroundStreakBehavior>();
            if (streak != null)
            {
                streaks.Add(streak);
            }
        }
    }

    void OnEnable()
    {
        currentTime = 0f;
        SoftPauseScript.softPaused = true;

        flash.enabled = true;
        for (int i = 0; i < streaks.Count; i++)
        {
            streaks[i].enabled = true;
        }

        BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SOUND);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // Counted in real seconds, since the killing blow slows time down.
        if (Time.timeScale != 0.0f)
        {
            currentTime += Time.deltaTime / Time.timeScale;
        }

        if (currentTime >= timeToShow)
        {
            for (int i = 0; i < streaks.Count; i++)
            {
                streaks[i].enabled = false;
            }
            SoftPauseScript.softPaused = false;
            enabled = false;

            PlayerAnimationController.instance.FinishUppercutAnimation();
        }
    }
}
