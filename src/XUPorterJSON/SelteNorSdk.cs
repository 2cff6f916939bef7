using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using System.Runtime.InteropServices; 

#region PostBuildProcessor start
#if UNITY_IPHONE
using XUPorterJSON;
namespace XUPorterJSON
{
	public static class MiniJsonExtensions
	{
		public static string toJson( this System.Collections.Hashtable obj )
		{
			return MiniJSON.jsonEncode(obj);
		}
		
		public static string toJson( this Dictionary<string,string> obj )
		{
			return MiniJSON.jsonEncode(obj);
		}
        
		
		public static ArrayList arrayListFromJson( this string json )
		{
			return MiniJSON.jsonDecode(json) as ArrayList;
		}
		
		public static Hashtable hashtableFromJson( this string json )
		{
			return MiniJSON.jsonDecode(json) as Hashtable;
		}
	} 
}
#endif
#endregion

#region CallPlugin
public class SelteNorSdk
{
#if UNITY_IPHONE
    [DllImport ("__Internal")]
    private static extern void Init (string location,string productId,string unionId,string unionSid,string gameCode,bool enbleLog);

    [DllImport ("__Internal")]
    private static extern void Login ();

    [DllImport ("__Internal")]
    private static extern void Register (string name,string password);

    [DllImport ("__Internal")]
    private static extern void LoginWithName (string name,string password);

    [DllImport ("__Internal")]
    private static extern void Purchase (string productId,string partnerOrderId = "",int count = 1,float price = 0,string subject = "test");

    [DllImport ("__Internal")]
    private static extern void GetServerList ();

    [DllImport ("__Internal")]
    private static extern void InitServer (string server);

    [DllImport ("__Internal")]
    private static extern void ShowUserCenter (string bbsUrl);

    [DllImport ("__Internal")]
    private static extern void ShowUserEnterCenter ();

    [DllImport ("__Internal")]
    private static extern void Logout ();

    [DllImport ("__Internal")]
    private static extern void ShowFloatButton(bool visible);
#endif
    public static bool isInit;
    public static bool enableLog;  
    public static string location = "cn";
    public static string productId = "2073";
    public static string unionId = string.Empty;
    public static string unionSid = string.Empty;
    public static string gameCode = string.Empty;
    public static string serverID = "2073001";
    public static bool isHasServerInit = false;
    public static object CallPluginMethod (PluginMethod m,params string[] p)
    {  
        if (Application.internetReachability == NetworkReachability.NotReachable && (m == PluginMethod.Login || m == PluginMethod.InitServer))
        {
            TestNet(m, p);
            return null;
        }
        Debug.Log("do DoMethodCall");
        return DoMethodCall(m, p);
    }
    public static bool bBackPress=false;
    public static void TestNet(PluginMethod m, params string[] p)
    {        
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (m == PluginMethod.Login || m == PluginMethod.InitServer)
            {
                string[] str = new string[] { Localization.Get("login Toast") };
                DoMethodCall(PluginMethod.ToastMsg, str);
                return;
            }
        }
        Debug.Log("do DoMethodCall");
        DoMethodCall(m, p);
    }
    public static object DoMethodCall(PluginMethod m, string[] p =null)
    {
        if(m!=PluginMethod.ShowFloatButton)
            UnityEngine.Debug.Log(string.Format ("CallSDKMethod:{0}, params={1}",m,p!=null ? string.Join (",",p) : string.Empty));     
        using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
            {
                switch (m)
                {
                    case PluginMethod.InitKLSDK:
                        {
                             
                            break;
                        }
                    case PluginMethod.Login:
                    case PluginMethod.GetServerList:
                        {
                            jo.Call (m.ToString ());
                            break;
                        }
                    case PluginMethod.InitServer:
                        {
                            jo.Call (m.ToString (), serverID.ToString ());
                            break;
                        }
                    case PluginMethod.Purchase:
                        {
                            jo.Call (m.ToString (),new object[]{p[0],p[1],int.Parse (p[2]),int.Parse (p[3]),p[4]});
                            break;
                        }
                    case PluginMethod.SetUnityMsgHandler:
                        {
                            break;
                        }
                    case PluginMethod.GetOpenUDID:
                            return jo.Call<string>(m.ToString(), new object[0]);
                    case PluginMethod.WriteGameMail:
                    case PluginMethod.WriteEmail:
                    case PluginMethod.SendSmsMessage:
                        jo.Call(m.ToString(), p);
                        break;
                    case PluginMethod.Ret_Bind_SNS:
						 
                        break;
                    case PluginMethod.Ret_Send_SNS:
						 
                        break;
                    case PluginMethod.GetNetworkInfo:
						 
                        return jo.Call<string>(m.ToString(), new object[0]);
                    case PluginMethod.SetScreenBrightness:
						 
                        jo.Call(m.ToString(), new object[] { float.Parse(p[0])});
                        break; 
                    case PluginMethod.ShowFloatButton:
						 
                        jo.Call(m.ToString(), new object[] { bool.Parse(p[0]) });
                        break; 
                    case PluginMethod.EnterCenter:
						 
                        jo.Call(m.ToString());

                        break; 
                    case PluginMethod.ExitSDK:
						 
                        jo.Call(m.ToString());
                        break;
					case PluginMethod.EnterUserCenter:
						 
                        jo.Call("ShowUserCenter");

                        break;
                    case PluginMethod.SetRoleInfo:
						 
                    
                        jo.Call(m.ToString(), new object[] { int.Parse(p[0]) , p[1], int.Parse(p[2]), p[3], p[4],int.Parse(p[5]),int.Parse(p[6]),int.Parse(p[7])});
                        break;
                    case PluginMethod.NotificationMessage:
						 
                        jo.Call(m.ToString(),new object[] { int.Parse(p[0]),p[1], p[2], long.Parse(p[3]), bool.Parse(p[4]) });
                        break;
                    case PluginMethod.CleanNotification:
						 
                        jo.Call(m.ToString());
                        break;
                    case PluginMethod.Exit:
						 
                        jo.Call(m.ToString());
                        break;
                    case PluginMethod.restart:
						 
                        jo.Call(m.ToString());
                        break;
                    case PluginMethod.setInheritByPwd:
						 
                        jo.Call(m.ToString(), new object[] { p[0] });
                        break;
                    case PluginMethod.getInheritPwd:
						 
                        jo.Call(m.ToString());
                        break;
                    case PluginMethod.ToastMsg:
						 
                        Debug.Log(m.ToString()+":"+p[0]);
						jo.Call(m.ToString(), new object[] { p[0] });
                        break;
                    case PluginMethod.CloseSinaSSO:
						 
                        Debug.Log(m.ToString());
						jo.Call(m.ToString());
                        break;
                    case PluginMethod.GetPackageName:
						 
                        Debug.Log(m.ToString());
						return jo.Call<string>(m.ToString() ,new object[0]); 	
                }
            }
        }        
        return null;
    }
}
#endregion 
