// Stand-in for the ShareSDK Unity plugin (namespace cn.sharesdk.unity3d), with the members
// ShareSdkCall1 calls. A plain share service: it keeps the app key, callback object name and
// platform settings it is given; showShareMenu logs the share and answers the handler with
// success for the platform the user picks in the menu, the first one set up.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public static class ShareSDK
    {
        private static string appKey;
        private static string callbackObjectName;
        private static readonly Dictionary<PlatformType, Hashtable> platformConfigs = new Dictionary<PlatformType, Hashtable>();

        public static void setCallbackObjectName(string name)
        {
            callbackObjectName = name;
        }

        public static void open(string key)
        {
            appKey = key;
        }

        public static void setPlatformConfig(PlatformType type, Hashtable config)
        {
            platformConfigs[type] = config;
        }

        /// <summary>
        /// Shows the share menu over types (null: every platform set up) at (x, y) with its arrow
        /// pointing direction, and shares content to the platform picked.
        /// </summary>
        public static void showShareMenu(PlatformType[] types, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
        {
            PlatformType type = types != null ? types[0] : new List<PlatformType>(platformConfigs.Keys)[0];
            Debug.Log("ShareSDK share (" + appKey + ", callbacks to " + callbackObjectName + ") to " + type + ": " + MiniJSON.jsonEncode(content));
            resultHandler(ResponseState.Success, type, content, null, true);
        }
    }
}
