// Stand-in for Stan's Assets' GooglePlayManager (Google Play Games sign-in and achievements on
// Android), with what the game reads: the achievements the signed-in player has on the service,
// by id. A plain service kept in memory: it starts with none; an achievement is entered when it
// is first unlocked or incremented. Steps count in percent (100 = unlocked).
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();

    public void UnlockAchievementById(string id)
    {
        IncrementAchievementById(id, GPAchievement.TotalSteps);
    }

    public void IncrementAchievementById(string id, int numsteps)
    {
        GPAchievement a;
        if (!achievements.TryGetValue(id, out a))
        {
            a = new GPAchievement { id = id };
            achievements.Add(id, a);
        }
        a.currentSteps = Mathf.Min(GPAchievement.TotalSteps, a.currentSteps + numsteps);
        Debug.Log("Google Play achievement " + id + ": " + a.currentSteps + "/" + GPAchievement.TotalSteps);
    }
}
