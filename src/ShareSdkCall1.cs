/*
 * Sets up ShareSDK at Awake with Sina Weibo and WeChat Moments settings, and turns off Sina SSO in
 * debug mode. takePicture captures the screen into the static mTexture at the end of a frame.
 * shareToOther encodes that texture as PNG, writes it to persistent storage and opens the ShareSDK
 * menu with text from shareContents. takePicture must finish first: otherwise shareToOther returns
 * without sharing, or it shares the previous capture. ShareResultHandler turns the outcome into a
 * toast.
 */
using cn.sharesdk.unity3d;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ShareSdkCall1 : MonoBehaviour
{
    /// <summary>
    /// Indexed by (int)EnumShareType, so InfinitMode reads entry 0 and BossComplete entry 1.
    /// </summary>
    public static string[] shareContents = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    public static UnityEngine.Texture2D mTexture;
    private static EnumShareType _shareType;

    private void Awake()
    {
        ShareSDK.setCallbackObjectName("SDK");
        ShareSDK.open("YOUR_SHARESDK_APP_KEY");
        Hashtable weiboConfig = new Hashtable();
        weiboConfig.Add("app_key", "YOUR_WEIBO_APP_KEY");
        weiboConfig.Add("app_secret", "YOUR_WEIBO_APP_SECRET");
        weiboConfig.Add("redirect_uri", "http://www.sharesdk.cn");
        ShareSDK.setPlatformConfig(PlatformType.SinaWeibo, weiboConfig);
        Hashtable weChatConfig = new Hashtable();
        weChatConfig.Add("app_id", "YOUR_WECHAT_APP_ID");
        ShareSDK.setPlatformConfig(PlatformType.WeChatMoments, weChatConfig);


        // Debug builds close Sina SSO through the native plugin.
        if(SeltenorSetting.isDebugMode)
        {
            SelteNorSdk.CallPluginMethod(PluginMethod.CloseSinaSSO);
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// InfinitMode captures the left half with integer division; 1920x1080 gives 960x1080. Other
    /// types capture the full screen.
    /// </summary>
    public static Rect getPicRect(EnumShareType shareType)
    {
        int width = Screen.width;
        int height = Screen.height;
        if (shareType != EnumShareType.InfinitMode)
        {
            return new Rect(0f, 0f, width, height);
        }
        return new Rect(0f, 0f, width / 2, height);
    }

    public static IEnumerator takePicture(EnumShareType enumShareType)
    {
        Rect shotRect = getPicRect(enumShareType);

        // Sized to the capture rect, RGB24 with no mipmaps.
        mTexture = new Texture2D((int)shotRect.width, (int)shotRect.height, TextureFormat.RGB24, false);

        // ReadPixels reads the current frame buffer, so it must wait until rendering of this frame
        // has finished.
        yield return new WaitForEndOfFrame();
        mTexture.ReadPixels(shotRect, 0, 0, false);
        mTexture.Apply();

        yield return mTexture;
    }

    public static void shareToOther(EnumShareType enumShareType, PlatformType type)
    {

        // Without a capture, nothing is shared and no result callback fires.
        if (mTexture == null)
        {
            return;
        }

        byte[] datas = mTexture.EncodeToPNG();

        // The same file name is overwritten on every share.
        string imagePath = Application.persistentDataPath + "/" + "cutImage.png";

        File.WriteAllBytes(imagePath, datas);

        string shareContent = shareContents[(int)enumShareType];


        Hashtable content = new Hashtable();

        content["content"] = shareContent;

        if (File.Exists(imagePath))
        {
            content["image"] = imagePath;
        }

        Debug.Log("unityappname:" + Localization.Get("app name"));
        content["title"] = Localization.Get("app name");
        content["description"] = Localization.Get("app name");

        content["url"] = "http://www.studio.example";


        // Type 2 marks the content as an image share.
        content["type"] = Convert.ToString(2);    //必须 content type -> image            

        ShareResultEvent shareResultEvent = new ShareResultEvent(ShareResultHandler);

        // The type argument only reaches the log; the menu lets the user pick the platform.
        ShareSDK.showShareMenu(null, content, 100, 100, MenuArrowDirection.Up, shareResultEvent);

        Debug.Log("sharecontent:" + shareContent + "000" + "type:" + type);
    }

    /// <summary>
    /// Success and failure end in a toast; a cancel only logs. Debug builds show the raw error code
    /// and message instead of the generic failure text.
    /// </summary>
    static void ShareResultHandler(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
    {
        if (state == ResponseState.Success)
        {
            print("share result :");
            print(MiniJSON.jsonEncode(shareInfo));
            SDKCall.instance.toast("分享成功");
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
            if(SeltenorSetting.isDebugMode)
            {
                SDKCall.instance.toast(error["error_code"] + "; error msg = " + error["error_msg"]);
            }
            else
            {       
                SDKCall.instance.toast("分享失败");
            }
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    /// <summary>
    /// Values 0 and 1 double as indexes into shareContents.
    /// </summary>
    public enum EnumShareType
    {
        InfinitMode,
        BossComplete
    }
}
