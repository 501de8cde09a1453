// Stand-in for the PlayFab client SDK: its JSON object type and serializer (done with Newtonsoft.Json).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab.Json
{
    /// <summary>A JSON object: names to values (strings, numbers, bools, JsonObject, List&lt;object&gt;).</summary>
    public class JsonObject : Dictionary<string, object>
    {
    }

    public static class JsonWrapper
    {
        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }
    }
}
