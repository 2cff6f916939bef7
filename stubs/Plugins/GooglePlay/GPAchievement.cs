// Stand-in for Stan's Assets' GPAchievement: one achievement of the player on Google Play, its
// steps out of TotalSteps.
public class GPAchievement
{
    public const int TotalSteps = 100;

    public string id;
    public int currentSteps;
}
