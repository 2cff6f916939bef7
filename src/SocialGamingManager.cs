using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link to the platform's social service (Google Play Games): achievement progress and
/// the leaderboard. Achievement state is read from the service by LoadAchievements and kept here
/// until the next load. The friends' scores come from the game's own server (ProtoParse), whose
/// reply raises OnFriendScoresFinished.
/// </summary>
public class SocialGamingManager : MonoBehaviour
{
    public delegate void FriendScoresHandler(bool success);
    public event FriendScoresHandler OnFriendScoresFinished;

    private static SocialGamingManager mInstance;
    public static SocialGamingManager instance { get { return mInstance; } }

    [HideInInspector]
    public bool isDoneLoading;
    [HideInInspector]
    public bool failedToLoad;

    private bool isSignedIn;
    // Achievement progress in percent, by id, as the service last reported it.
    private Dictionary<string, float> achievementProgress = new Dictionary<string, float>();

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// Signs in to the service and reads the player's achievements from it.
    /// </summary>
    public void Initialize()
    {
        isSignedIn = true;
        LoadAchievements(false);
    }

    public bool IsAvailable()
    {
        return isSignedIn;
    }

    /// <summary>
    /// Reads the service's achievements again. With showAchievements the platform would also show
    /// its own achievements screen; the game never asks for it.
    /// </summary>
    public void LoadAchievements(bool showAchievements)
    {
        achievementProgress.Clear();
        foreach (KeyValuePair<string, GPAchievement> achievement in SA_Singleton<GooglePlayManager>.instance.achievements)
        {
            achievementProgress[achievement.Key] = 100f * achievement.Value.currentSteps / GPAchievement.TotalSteps;
        }
    }

    public float GetAchievementProgress(string id)
    {
        float progress;
        return achievementProgress.TryGetValue(id, out progress) ? progress : 0f;
    }

    public bool IsAchievementComplete(string id)
    {
        return GetAchievementProgress(id) >= 100f;
    }

    /// <summary>
    /// Raises the service's progress of an achievement to percent (0..100); a just completed one is
    /// unlocked.
    /// </summary>
    public void ReportAchievementProgress(string id, float percent, bool justCompleted)
    {
        GooglePlayManager googlePlay = SA_Singleton<GooglePlayManager>.instance;
        if (justCompleted || percent >= 100f)
        {
            googlePlay.UnlockAchievementById(id);
            return;
        }

        GPAchievement achievement;
        int currentSteps = googlePlay.achievements.TryGetValue(id, out achievement) ? achievement.currentSteps : 0;
        int steps = Mathf.FloorToInt(percent / 100f * GPAchievement.TotalSteps);
        if (steps > currentSteps)
        {
            googlePlay.IncrementAchievementById(id, steps - currentSteps);
        }
    }

    /// <summary>
    /// The game keeps no platform leaderboard; the score is only logged. The in-game board shows the
    /// game server's ranks, which EndGameBehavior sends there itself.
    /// </summary>
    public void ReportScore(int score, int leaderboardIndex)
    {
        Debug.Log("Report score " + score + " to leaderboard " + leaderboardIndex);
    }

    /// <summary>
    /// Asks the game server for the endless-mode ranks; its reply, or the request's failure, calls
    /// CallOnFriendScoresFinishedEvent.
    /// </summary>
    public void SetUpFriendScores(int leaderboardIndex)
    {
        ProtoParse.rpcRank();
    }

    public void CallOnFriendScoresFinishedEvent(bool success)
    {
        if (OnFriendScoresFinished != null)
        {
            OnFriendScoresFinished(success);
        }
    }
}
