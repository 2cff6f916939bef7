/*
 * Bridges game code and the native Android SDK in both directions. Game code calls the public
 * methods on the single instance, and each one passes a PluginMethod and string arguments to
 * SelteNorSdk.CallPluginMethod. The SDK reports back with JSON strings sent to SDKHandler, which
 * reads an "op" code and a "result" code (0 means success) and then updates the hasInited,
 * hasLogined and canBuy flags, the account fields and the static UserData. Awake must run before
 * anything uses instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KLSDKMessage;

/// <summary>
/// MonoBehaviour that receives JSON callbacks from the native SDK through SDKHandler and forwards
/// game requests to SelteNorSdk; a single instance survives scene loads.
/// </summary>
public class SDKCall : MonoBehaviour
{
    /// <summary>
    /// Not referenced by name; SDKHandler compares "op" against these numbers as literals, e.g. 1
    /// for login, 6 for purchase, 9 for init.
    /// </summary>
    private enum Opration
    {
        OpLogin = 1,
        OpRegister = 2,
        OpLogout = 3,
        OpGetServerList = 4,
        OpInitServer = 5,
        OpPurchase = 6,
        OpLeavePlatform = 7,
        OpLoginSDK = 8,
        OpInit=9,
        OpHaiMaExit=10,
        OpPwd=11,
    }
    /// <summary>
    /// Set in Awake; SDKHandler and the share callback in ShareSdkCall reach the component through
    /// it.
    /// </summary>
    public static SDKCall instance;
    [HideInInspector]
    public bool hasLogined;
    [HideInInspector]
    public bool hasInited;
    private string productId;
    private string orderId;
    [HideInInspector]
    public bool canBuy = true;
    [HideInInspector]
    public string sso=string.Empty;
    [HideInInspector]
    public string klperson = string.Empty;
    [HideInInspector]
    public string uid = string.Empty;

    // Use this for initialization
    void Start()
    {
    }


    /// <summary>
    /// Starts the login coroutine only when ProtoParse reports the network reachable; otherwise it
    /// does nothing.
    /// </summary>
    void beginLogin()
    {
        if (ProtoParse.IsInternetReachable())
        {
            Debug.Log("unity start To Log： internet is reachable");
            StartCoroutine(login());
        }
    }
    void Awake()
    {
        // If a second SDKCall wakes, it takes over the static reference from the first.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Destory()
    {
        instance = null;
    }
    public void initServer()
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.InitServer);
    }
    public void toast(string str)
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.ToastMsg, str);
    }
    /// <summary>
    /// All work happens before the first yield, so starting the coroutine runs it at once. With no
    /// network, CallPluginMethod shows a toast instead of calling Login.
    /// </summary>
    public IEnumerator login()
    {
        
        hasLogined = false;
        Debug.Log("begin login with sdk");
        SelteNorSdk.CallPluginMethod(PluginMethod.Login);
        yield break;
    }
    public void loginWithName(string name,string password)
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.LoginWithName, name, password);
    }
    public void register(string name, string password)
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.Register, name, password);
    }
    public void logout()
    {
        // Clears the flag locally at once, without waiting for an op 3 callback.
        hasLogined = false;
        SelteNorSdk.CallPluginMethod(PluginMethod.EnterUserCenter);
    }
    public void showFloatButton(bool isShow)
    {
    }
    public void showUserCenter()
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.EnterUserCenter);
    }

    public void setRoleInfo(int type = 0)
    {
    }

    public void pushMsg(int id, string title, string content, long time, bool isDayLoop)
    {
        // Every value travels as a string, and DoMethodCall parses them back as int, string,
        // string, long, bool in this order. bool.ToString gives "True" or "False", which
        // bool.Parse accepts.
        SelteNorSdk.CallPluginMethod(PluginMethod.NotificationMessage, new string[] {
            id.ToString(),
            title,
            content,
            time.ToString(),
            isDayLoop.ToString()
        });
    }

    public void cancelMsg()
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.CleanNotification);
    }

    public void setInheritByPwd(string pwd)
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.setInheritByPwd, pwd);
    }

    public void getInheritPwd()
    {
        SelteNorSdk.CallPluginMethod(PluginMethod.getInheritPwd);
    }

    public void SDKHandler(string message)
    {
        Debug.Log("SDK:" + message);
        Hashtable hashtable = (Hashtable)JsonSerializer.Decode(message);
        // Convert.ToInt32 of a missing key (null) returns 0. A message without "op" matches no
        // branch, and a missing "result" reads as success.
        int num = Convert.ToInt32(hashtable[(object)"op"]);
        Debug.Log(num + "op");
        if (num == 9)
        {
            int num9 = Convert.ToInt32(hashtable[(object)"result"]);
            if (num9 == 0)
            {
                hasInited = true;
                Debug.Log("init success");
            }
            else
            {
                Debug.Log("init fail");
            }
        }
        // A failed login (a non-zero "result") leaves the player signed out, and the game loads
        // as it does without internet.
        if (num == 1 && Convert.ToInt32(hashtable[(object)"result"]) != 0)
        {
            Debug.Log("login fail");
            if(CreateUniversalManagersScript.instance)
                CreateUniversalManagersScript.instance.doLoadGoToGame();
        }
        else if (num == 1)
        {
            hasLogined = true;
            // The server id argument is added inside DoMethodCall, not here.
            SelteNorSdk.CallPluginMethod(PluginMethod.InitServer);
            Debug.Log("login:(Success):" + (object)hashtable[(object)"klsso"]);

            // A missing key gives null. A value that is present but not a string makes the cast
            // throw.
            sso = (string)hashtable[(object)"klsso"];
            klperson = (string)hashtable["klperson"];

            uid = (string)hashtable["uid"];
            int result = Convert.ToInt32(hashtable[(object)"result"]);

            string packageNameFromAndroid = (string)hashtable["packageName"];
            Debug.Log("packageName:"+ packageNameFromAndroid);
            // The package name overrides UserData.packageName only when it is non-empty.
            if (!string.IsNullOrEmpty(packageNameFromAndroid))
            {
                Debug.Log("packageNameFromAndroid:" + packageNameFromAndroid);
                UserData.packageName = packageNameFromAndroid;
            }
           
            UserData.klsso = sso;
            // A uid such as "12345" becomes 12345; a null uid becomes 0, and non-numeric text
            // throws FormatException.
            UserData.kluid = Convert.ToInt32(uid);
            UserData.hasLogined = true;
			Debug.Log(" UserData.hasLogined:"+UserData.hasLogined); 
			// Both login outcomes call doLoadGoToGame, so the game proceeds either way. The null
			// check covers a callback arriving before that manager exists.
			if(CreateUniversalManagersScript.instance) 
				CreateUniversalManagersScript.instance.doLoadGoToGame();
            // Runs after all the UserData fields above are set.
            ProtoParse.rpcLogin();

            this.setRoleInfo();
        }
        // A purchase callback re-enables buying before checking the result.
        if (num == 6)
        {
            int num7 = Convert.ToInt32(hashtable[(object)"result"]);
            instance.canBuy = true;
            if (num7 == 0)
            {
                if (string.IsNullOrEmpty(orderId))
                    return;

            }
            else
            {
                Debug.Log("buy fail");
            }
        }

        if (num == 3)
        {
            int num2 = Convert.ToInt32(hashtable[(object)"result"]);
            if (num2 == 0)
            {
                Debug.Log("OpLogout");
                hasLogined = false;
            }
        }

        if (num == 8 && !hasLogined)
        {
            int result = Convert.ToInt32(hashtable[(object)"result"]);
            if (result == 0)
            {

            }
        }
        if (num == 7)
        {
            int num8 = Convert.ToInt32(hashtable[(object)"result"]);
            Debug.Log("OpLeavePlatform");
            instance.canBuy = true;
            if (num8 == 0)
            {
                if (string.IsNullOrEmpty(orderId))
                    return;


                // A successful op 7 with a pending orderId clears it.
                orderId = (string)null;
            }
            else
            {
                Debug.Log("buy fail");
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            
        }
    }
}
