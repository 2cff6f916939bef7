/// <summary>
/// Subclass of SocialGamingManager that adds no members, so it behaves exactly like its base.
/// </summary>
public class BPRGameCenterManager : SocialGamingManager
{
}
