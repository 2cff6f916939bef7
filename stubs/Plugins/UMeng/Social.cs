// Stand-in for the UMeng Social share plugin's Social class (global namespace, so it shadows
// UnityEngine.Social as the plugin does), with the members ShareSdkCall calls. A plain share
// service: it keeps the app key, platforms, WeChat keys, target link and per-platform content it
// is given; a share logs what is shared and answers the delegate with success (code 200) for the
// platform the user picks in the share panel, the first one offered.
using System.Collections.Generic;
using UnityEngine;

public static class Social
{
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);

    private class Content { public string text; public string imagePath; public string title; public string targetUrl; }

    private static string appKey;
    private static Platform[] platforms;
    private static string wechatAppId;
    private static string wechatAppSecret;
    private static string targetUrl;
    private static readonly Dictionary<Platform, Content> contents = new Dictionary<Platform, Content>();

    public static void SetAppKey(string key)
    {
        appKey = key;
    }

    public static void SetPlatforms(Platform[] list)
    {
        platforms = list;
    }

    public static void SetWechatAppIdAndSecret(string appId, string appSecret)
    {
        wechatAppId = appId;
        wechatAppSecret = appSecret;
    }

    public static void SetTargetUrl(string url)
    {
        targetUrl = url;
    }

    public static void SetPlatformShareContent(Platform platform, string text, string imagePath, string title, string url)
    {
        contents[platform] = new Content { text = text, imagePath = imagePath, title = title, targetUrl = url };
    }

    /// <summary>
    /// Opens the share panel over list (or the platforms set): the platform picked shares its own
    /// content when it has some, else text and imagePath with the target link.
    /// </summary>
    public static void OpenShareWithImagePath(Platform[] list, string text, string imagePath, ShareDelegate callback)
    {
        Platform platform = (list ?? platforms)[0];
        Content c;
        if (!contents.TryGetValue(platform, out c))
        {
            c = new Content { text = text, imagePath = imagePath, title = text, targetUrl = targetUrl };
        }
        Debug.Log("UMeng share (" + appKey + ") to " + platform + ": " + c.title + " | " + c.text + " | " + c.imagePath + " | " + c.targetUrl);
        callback(platform, 200, string.Empty);
    }
}
