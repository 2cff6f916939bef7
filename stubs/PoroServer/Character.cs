// Stand-in for the game's server: one character it has seen.
public class Character
{
    public int id;
    public int userId;
    public string name = "";
    public string desc = "";
    /// <summary>Lifetime total of poros caught (story mode), as last reported.</summary>
    public int poroSum;
    /// <summary>Best endless-mode score.</summary>
    public int poroNum;
}
