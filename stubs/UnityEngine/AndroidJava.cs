// A plain stand-in for the Unity engine: the Android bridge. The only class it knows is
// com.unity3d.player.UnityPlayer, whose currentActivity is a stand-in of the game's activity and its
// KL SDK (a sign-in service): Login answers a frame later with the op 1 JSON, sent as
// UnitySendMessage(<object holding SDKCall>, "SDKHandler", json); ToastMsg is logged; other calls do nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            if (className != Activity) return;
            if (methodName == "Login") Scheduler.NextFrame(AnswerLogin);
            else if (methodName == "ToastMsg") StandIn.Write("Toast: ", args.Length > 0 ? args[0] : "");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(Activity);
            return default(T);
        }

        public void Dispose() { }

        const string Activity = "com.unity3d.player.UnityPlayerActivity";
        internal const string SignedInUid = "10001";

        // The sign-in service answers as the SDK does: op 1, the result (0 on success, set by the host),
        // the session token, the person, the user id (a string) and the package name.
        static void AnswerLogin()
        {
            string json = "{\"op\":1,\"result\":" + StandIn.loginResult + ",\"klsso\":\"sso-" + SignedInUid + "\",\"klperson\":\"player" + SignedInUid
                + "\",\"uid\":\"" + SignedInUid + "\",\"packageName\":\"" + Application.bundleIdentifier + "\"}";
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c.GetType().Name == "SDKCall") { go.SendMessage("SDKHandler", json); return; }
            }
            Debug.LogError("UnitySendMessage: no object holds SDKCall");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
