/// <summary>
/// Groups global static flags, where isShowShare and isshowRioTitle start true, the other four
/// start false, and any code can change them.
/// </summary>
public class SeltenorSetting
{
    public SeltenorSetting()
    {

    }
    public static bool isDebugMode=false;
    public static bool isOpenAllBoss=false;
    public static bool isTestShare = false;
    public static bool isNetHost = false;
    public static bool isShowShare = true;
    public static bool isshowRioTitle = true;
}
