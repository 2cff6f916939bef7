// Stand-in for the MiniJSON encoder the ShareSDK Unity plugin ships in cn.sharesdk.unity3d:
// jsonEncode hands on to the framework's own JSON writer (System.Text.Json).
namespace cn.sharesdk.unity3d
{
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return System.Text.Json.JsonSerializer.Serialize(json);
        }
    }
}
