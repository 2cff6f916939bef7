// Stand-in for the KL SDK's KLSDKMessage.JsonSerializer, with the one member SDKCall calls:
// Decode hands on to the framework's own JSON reader (System.Text.Json) and gives objects as
// Hashtable, arrays as ArrayList, strings as string, numbers as long (or double), true/false as
// bool and null as null.
using System.Collections;
using System.Text.Json;

namespace KLSDKMessage
{
    public static class JsonSerializer
    {
        public static object Decode(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Convert(doc.RootElement);
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        table[p.Name] = Convert(p.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
