// Stand-in for the ShareSDK Unity plugin's enums and result delegate (namespace
// cn.sharesdk.unity3d), with the members ShareSdkCall1 uses.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo,
        WeChatMoments,
    }

    public enum ResponseState
    {
        Success,
        Fail,
        Cancel,
    }

    public enum MenuArrowDirection
    {
        Up,
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);
}
