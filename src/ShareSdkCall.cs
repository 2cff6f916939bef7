/*
 * Sets up a social share service when the component wakes and shares a screenshot with preset text
 * to Sina and WeChat. Awake registers the keys, the platform list and the target URL, and makes
 * sure an app icon PNG exists in persistent storage. takePicture saves the screen area
 * ShareFollowPos.shotRect as a PNG in the same folder. shareToOther only names both files by path
 * and reports the outcome through SDKCall.instance.toast, so takePicture must finish first for the
 * current screen to be shared.
 */
using UnityEngine;
using System.Collections;

using System.IO;

public class ShareSdkCall : MonoBehaviour {
    /// <summary>
    /// Each value indexes shareContents by its position: InfinitMode 0 selects "1", Achievement 4
    /// selects "5".
    /// </summary>
    public enum EnumShareType
    {
        InfinitMode,
        BossComplete,
        LastBoss,
        BestStageNum,
        Achievement,
    }
    public enum PlatformType
    {
        sina,
        wechat,
        None,
    }

    private const string directUrl = "http://api.np.mobilem.360.cn/redirect/down/?from=channel&appid=APP_ID";
    /// <summary>
    /// The share callback, built on the first shareToOther call and reused afterwards.
    /// </summary>
    private static Social.ShareDelegate ql;
    private void Start()
    {
        Debug.Log("xxxx");
    }

    private void Awake()
    {
        Social.SetAppKey("UMENG_APP_KEY");
        Platform[] list = {  Platform.SINA,  Platform.WEIXIN_CIRCLE, Platform.WEIXIN };
        Social.SetPlatforms(list);
        Social.SetWechatAppIdAndSecret("WECHAT_APP_ID", "WECHAT_APP_SECRET");
        Social.SetTargetUrl(directUrl);
        string appImagePath=UnityEngine.Application.persistentDataPath+"/appIcon.png";
        // The icon is written once to persistent storage because the share API takes a file path,
        // not a texture; a missing seltenorUI/appIcon resource makes mTexture null and throws here.
        if (!File.Exists(appImagePath))
        {
                Texture2D mTexture = UnityEngine.Resources.Load("seltenorUI/appIcon") as Texture2D;
                File.WriteAllBytes(appImagePath, mTexture.EncodeToPNG());
          
        }

    }
   
	/// <summary>
	/// Needs one entry per EnumShareType. Adding an enum value without an entry makes shareToOther
	/// throw IndexOutOfRangeException.
	/// </summary>
	public static string[] shareContents = new string[] {"1","2","3","4","5"};
    void Update()
    {

    }
    /// <summary>
    /// Holds the most recent capture and is replaced by each takePicture call.
    /// </summary>
    public static Texture2D mTexture;
    /// <summary>
    /// Defaults to the full screen; InfinitMode and BestStageNum halve the width. On a 1920x1080
    /// screen they give Rect(0, 0, 960, 1080).
    /// </summary>
    public static Rect getPicRect(EnumShareType shareType)
    {
        int fullWidth = Screen.width;
        int fullHeight = Screen.height;
        Rect rect = new Rect(0, 0, fullWidth, fullHeight);

        switch (shareType)
        {
            case EnumShareType.InfinitMode:
            case EnumShareType.BestStageNum:
                rect = new Rect(0, 0, fullWidth / 2, fullHeight);
                break;
            default:
                break;
        }
        return rect;
    }


    public static IEnumerator takePicture(EnumShareType enumShareType)
    {
        Rect rect = ShareFollowPos.shotRect;

        // The texture takes the rect's size, truncated to whole pixels.
        mTexture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        yield return new WaitForEndOfFrame(); //判断是否渲染结束
        // ReadPixels runs after WaitForEndOfFrame so the screen buffer holds the finished frame.
        mTexture.ReadPixels(rect, 0, 0, false);
        mTexture.Apply();
        // Yielding a plain object waits one frame before encoding and saving.
        yield return mTexture; //作为协同程序的返回值，当然可以返回任何类型对象
        byte[] bt = mTexture.EncodeToPNG();
        // This file name must match the path shareToOther passes to OpenShareWithImagePath.
        string imagePath = Application.persistentDataPath + "/Sceenshot.png";
        
        File.WriteAllBytes(imagePath, bt);
    }

    public static IEnumerator screenCapture()
    {
		Application.CaptureScreenshot("Sceenshot.png");
        yield break;
    }

    public static void shareToOther(EnumShareType enumShareType, PlatformType type = PlatformType.None)
    {
        Debug.Log("shareToOther");

        string content = shareContents[(int)enumShareType];

        if (ql == null)
        {
            //分享的回调
            ql = delegate(Platform platform, int stCode, string errorMsg)
            {
                // Only status 200 counts as success, and only a Sina share shows a success toast.
                // Failures show the code and message in debug mode and a generic toast otherwise.
                if (stCode == 200)
                {
                    Debug.Log("直接分享成功");
                    if (platform==Platform.SINA)
                    {
                        SDKCall.instance.toast("已经分享成功");
                    }
                }
                else
                {
                    
                    Debug.Log("直接分享失败" + errorMsg);
                    if (SeltenorSetting.isDebugMode)
                    {
                        SDKCall.instance.toast("code:" + stCode + "  msg:" + errorMsg);
                    }else
                    {
                        SDKCall.instance.toast("分享失败");
                    }
                    
                }
            };
        }

        Social.ShareDelegate mStDelegate = ql;

        string appImagePath, screenShotPath;
        appImagePath = Application.persistentDataPath + "/appIcon.png";
        screenShotPath = Application.persistentDataPath + "/Sceenshot.png";
        // The two WeChat targets get the app icon and the redirect URL. The panel opened below
        // uses the screenshot instead.
        Social.SetPlatformShareContent(Platform.WEIXIN_CIRCLE, content, appImagePath, content, directUrl);
        Social.SetPlatformShareContent(Platform.WEIXIN, content, appImagePath, content, directUrl);
          Platform[] platform_list = {  Platform.SINA,  Platform.WEIXIN_CIRCLE, Platform.WEIXIN };

          Social.OpenShareWithImagePath(platform_list, content, Application.persistentDataPath + "/Sceenshot.png", mStDelegate);

    }
}
