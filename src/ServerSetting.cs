/// <summary>
/// Where the game's server is: ProtoParse posts to urlPrefix + action. Assigning it before a
/// request is sent decides where that request goes.
/// </summary>
public class ServerSetting
{
    public static string urlPrefix = "http://s1.poro.studio.example/index.php?act=";
}
