// Stand-in for the PlayFab client SDK: its JSON object type and serializer (done with Newtonsoft.Json).
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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

        /// <summary>Objects come back as JsonObject, arrays as List&lt;object&gt;.</summary>
        public static object DeserializeObject(string json)
        {
            return ToPlain(JToken.Parse(json));
        }

        public static T DeserializeObject<T>(string json)
        {
            if (typeof(T) == typeof(object) || typeof(T) == typeof(JsonObject))
            {
                return (T)DeserializeObject(json);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }

        internal static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    JsonObject result = new JsonObject();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        result[property.Name] = ToPlain(property.Value);
                    }
                    return result;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
