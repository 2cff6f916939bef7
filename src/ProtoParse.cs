/*
 * Builds protobuf request messages from the fields in UserData, serializes them, and posts them
 * through a Unity WWW coroutine to the server prefix plus an "index." action path. Every finished
 * request flows into parse, which decodes a common response envelope. When retStat is 0, parse
 * picks the payload type by retAct, deserializes retDB and writes the result back into UserData or
 * the UI. Requests are dropped while UserData.hasLogined is false or the device has no network.
 * The char_id in later requests is the UserData.id that the login reply stored.
 */
using protobuf;
using poro;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;


public static class ProtoParse
{
    /// <summary>
    /// Read on every access, so a change to ServerSetting.urlPrefix applies to the next request.
    /// </summary>
    private static string URL_PREFIX { get { return ServerSetting.urlPrefix; } }

    /// <summary>
    /// Action names compared against retAct in parse to choose which payload type retDB holds.
    /// </summary>
    public static string S_char_login = "charLogin";
    public static string S_char_update = "charUpdate";
    public static string S_Char_info = "charInfo";
    public static string S_Rank = "charSingleRank";
    public static string S_char_modifyCharPoro = "poroUpdate";

    /// <summary>
    /// Paths appended to URL_PREFIX; each is "index." followed by the matching retAct string above.
    /// </summary>
    public static string SEND_LOGIN = "index.charLogin";
    public static string SEND_UPDATE = "index.charUpdate";
    public static string SEND_CHARINFO = "index.charInfo";
    public static string SEND_RANK = "index.charSingleRank";
    public static string SEND_ModifyPoro = "index.poroUpdate";

    /// <summary>
    /// Sent as the Host header, but only while SeltenorSetting.isNetHost is true (see host).
    /// </summary>
    public static string _host = null;
    private static byte[] WWWDataBuffer = new byte[4096];

    #region sends

    /// <summary>
    /// The reply sets UserData.id, which rpcUpdate, rpcCharInfo, rpcRank and rpcModifyPoroNum send
    /// as char_id.
    /// </summary>
    public static void rpcLogin()
    {
        C_char_login loginReq = new C_char_login();
        loginReq.klsso = UserData.klsso;
        loginReq.user_id = UserData.kluid;
        loginReq.package_name = UserData.packageName;
        loginReq.device_id = SystemInfo.deviceUniqueIdentifier;
        PBpost(SEND_LOGIN, serial<C_char_login>(loginReq));
    }

    /// <summary>
    /// The reply overwrites UserData.nickname and description and may open the leaderboard screen.
    /// </summary>
    public static void rpcUpdate(string name, string desc)
    {
        C_char_update loginReq = new C_char_update();
        loginReq.klsso = UserData.klsso;
        loginReq.user_id = UserData.kluid;
        loginReq.char_id = UserData.id;
        loginReq.char_name = name;
        loginReq.char_desc = desc;
        PBpost(SEND_UPDATE, serial<C_char_update>(loginReq));
    }

    /// <summary>
    /// The reply fills UserData.rankInfinite and rankGame.
    /// </summary>
    public static void rpcCharInfo()
    {
        C_char_info loginReq = new C_char_info();
        loginReq.klsso = UserData.klsso;
        loginReq.user_id = UserData.kluid;
        loginReq.char_id = UserData.id;

        PBpost(SEND_CHARINFO, serial<C_char_info>(loginReq));
    }

    /// <summary>
    /// The reply replaces UserData.RankLeaderInfiniteArray and raises the friend-scores finished
    /// event.
    /// </summary>
    public static void rpcRank()
    {
        C_char_single_rank loginReq = new C_char_single_rank();
        loginReq.klsso = UserData.klsso;
        loginReq.user_id = UserData.kluid;
        loginReq.char_id = UserData.id;
        PBpost(SEND_RANK, serial<C_char_single_rank>(loginReq));
    }
    /// <summary>
    /// The reply only logs; no local state changes.
    /// </summary>
    public static void rpcModifyPoroNum(int poroSum, int poroNum)
    {
        C_char_poro_update loginReq = new C_char_poro_update();
        loginReq.klsso = UserData.klsso;
        loginReq.user_id = UserData.kluid;
        loginReq.char_id = UserData.id;
        loginReq.poro_sum = poroSum;
        loginReq.poro_num = poroNum;
        PBpost(SEND_ModifyPoro, serial<C_char_poro_update>(loginReq));
    }

    #endregion

    /// <summary>
    /// Handles every completed request. A transport error or a nonzero retStat ends here without
    /// touching UserData. Otherwise exactly one retAct branch runs, and an unmatched retAct does
    /// nothing.
    /// </summary>
    public static void parse(HttpResponse res)
    {
        Debug.Log("begin proto parse");
        // Any transport error reports friend scores as failed, whichever request it was, so a
        // waiting leaderboard stops waiting.
        if (!string.IsNullOrEmpty(res.error))
        {
            Debug.Log(res.error);
            SocialGamingManager.instance.CallOnFriendScoresFinishedEvent(false);
        }
        else
        {

            // The envelope is decoded first; the action-specific message sits as raw bytes in
            // retDB.
            poro.S_common_response comResponse = deserial<poro.S_common_response>(res.bytes);

            Debug.Log("comResponse.retStat:" + comResponse.retStat);
            // 0 means success; any other value shows the server's retMsg as a toast.
            if (comResponse.retStat == 0)
            {
                if (comResponse.retAct == S_char_login)
                {
                    S_char_login rsp = deserial<S_char_login>(comResponse.retDB);
                    UserData.id = rsp.char_id;
                    Debug.Log(S_char_login + "login suc");
                }
                else if (comResponse.retAct == S_char_update)
                {
                    S_char_update rsp1 = deserial<S_char_update>(comResponse.retDB);
                    Debug.Log(S_char_update + "initSuc:" + rsp1.char_name);

                    UserData.nickname = rsp1.char_name;
                    UserData.description = rsp1.char_desc;

                    // Set only for a nonempty name and never cleared here, so an empty reply
                    // leaves an earlier true in place.
                    if (!string.IsNullOrEmpty(UserData.nickname))
                    {
                        UserData.bServerNameInit = true;

                    }
                    SDKCall.instance.setRoleInfo(0);

                    if (NickNameUI.openNextType == NickNameUI.NickOpenNextType.Leader)
                    {
                        PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.LeaderboardsScreen;
                    }
                }
                else if (comResponse.retAct == S_Char_info)
                {
                    S_char_info rsp = deserial<S_char_info>(comResponse.retDB);

                    UserData.rankInfinite = rsp.rank_poro_num;
                    UserData.rankGame = rsp.rank_poro_sum;
                    Debug.Log(S_Char_info);
                }
                else if (comResponse.retAct == S_Rank)
                {
                    Debug.Log(S_Rank);
                    // Seconds since startup, truncated; 12.7 becomes 12.
                    UserData.RankTime = (int)Time.realtimeSinceStartup;
                    S_char_single_rank rsp = deserial<S_char_single_rank>(comResponse.retDB);
                    // The server list replaces the old one. removeMineData runs before the
                    // player's own entry is put at index 0, so the player sits at the top.
                    UserData.RankLeaderInfiniteArray = rsp.rank_poro_num;
                    UserData.removeMineData();
                    UserData.RankLeaderInfiniteArray.Insert(0, rsp.char_info);
                    SocialGamingManager.instance.CallOnFriendScoresFinishedEvent(true);
                }
                else if (comResponse.retAct == S_char_modifyCharPoro)
                {
                    Debug.Log(S_char_modifyCharPoro);
                }
            }
            else
            {
                Debug.Log(comResponse.retMsg);
                SDKCall.instance.toast(comResponse.retMsg);
            }
        }

    }

    /// <summary>
    /// Null unless SeltenorSetting.isNetHost; Request skips the Host header when this is null or
    /// empty.
    /// </summary>
    private static string host
    {
        get
        {
            if (SeltenorSetting.isNetHost)
                return _host;
            return null;
        }
    }

    #region tools
    /// <summary>
    /// Every reachability state other than NotReachable counts as online, carrier data included.
    /// </summary>
    public static bool IsInternetReachable()
    {
        return !(Application.internetReachability == NetworkReachability.NotReachable);
    }

    /// <summary>
    /// Posts the specified data post.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="postdata">Postdata.</param>
    public static void PBpost(string url, byte[] postdata)
    {
        // Before login, every request is dropped. Only update, rank and charInfo also show a "net
        // no" toast and report scores as failed.
        if (!UserData.hasLogined)
        {
            if (url.Equals(SEND_UPDATE) || url.Equals(SEND_RANK) || url.Equals(SEND_CHARINFO))
            {
                SelteNorSdk.CallPluginMethod(PluginMethod.ToastMsg, new string[] { Localization.Get("net no") });
                SocialGamingManager.instance.CallOnFriendScoresFinishedEvent(false);
            }
            return;
        }
        // Continues with no extra headers and no callback.
        PBpost(url, postdata, null, null);
    }

    /// <summary>
    /// Posts the specified data.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="postdata">Postdata.</param>
    /// <param name="headers">Headers.</param>
    /// <param name="callback">Callback.</param>
    public static void PBpost(string url, byte[] postdata, Dictionary<string, string> headers, Action<byte[]> callback)
    {
        // Offline requests are dropped silently: no coroutine runs, so parse is never called.
        if (IsInternetReachable())
        {
            CoroutineUtil.Instance.StartCoroutine(Request(url, postdata, headers));
        }
    }

    /// <summary>
    /// Coroutine that sends one request and hands its result to parse once the WWW finishes.
    /// </summary>
    public static System.Collections.IEnumerator Request(string url, byte[] postdata, Dictionary<string, string> headers)
    {
        Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        // Host goes in first, so a "Host" entry in headers overwrites it through the indexer
        // below.
        if (!string.IsNullOrEmpty(host))
        {
            requestHeaders.Add("Host", host);
        }

        if (headers != null)
        {
            foreach (KeyValuePair<string, string> header in headers)
            {
                requestHeaders[header.Key] = header.Value;
            }
        }

        // For example, the prefix followed by "index.charLogin".
        string sendUrl = URL_PREFIX + url;
        Debug.Log("sendurl:" + sendUrl);

        WWW www = new WWW(sendUrl, postdata, requestHeaders);
        // Suspends until the WWW completes, whether it succeeded or failed.
        yield return www;
        TryToExecuteCallback(www);
    }

    private static void TryToExecuteCallback(WWW www)
    {
        // Copies the WWW result into an HttpResponse so parse sees one value type for both the
        // error and success paths.
        parse(new HttpResponse(www.text, www.bytes, www.responseHeaders, www.error));
    }



    #endregion tools

    #region serialization

    /// <summary>
    /// Casts para to T before serializing, so an object of another type throws
    /// InvalidCastException.
    /// </summary>
    public static byte[] serial<T>(object para)
    {
        byte[] data;
        using (MemoryStream ms = new MemoryStream())
        {
            ProtoBuf.Serializer.Serialize<T>(ms, (T)para);
            data = ms.ToArray();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; 
                i++)
            {
                sb.Append(data[i].ToString() + " ");
            }
            ms.Dispose();
        }
        return data;
    }

    /// <summary>
    /// Copies msg into a stream and decodes it as T; a null msg throws at msg.Length.
    /// </summary>
    public static T deserial<T>(byte[] msg)
    {
        T t;
        using (MemoryStream ms = new MemoryStream())
        {
            ms.Write(msg, 0, msg.Length);
            // Rewinds after the write; without it Deserialize would start at the end and read
            // nothing.
            ms.Position = 0;
            t = ProtoBuf.Serializer.Deserialize<T>(ms);

        }
        return t;
    }

    #endregion

    /// <summary>
    /// Snapshot of a finished WWW: body text, raw bytes, response headers and error string.
    /// </summary>
    public struct HttpResponse
    {
        public string text;
        public byte[] bytes;
        public Dictionary<string, string> headers;
        public string error;
        internal HttpResponse(string text, byte[] bytes, Dictionary<string, string> headers, string error)
        {
            this.text = text;
            this.bytes = bytes;
            this.headers = headers;
            this.error = error;
        }
    }
}
