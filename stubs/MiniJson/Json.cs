// Stand-in for MiniJSON's MiniJson.Json: JSON text to Dictionary<string, object>, List<object>, long, double, string, bool or null (null when unreadable) and back, over Newtonsoft.Json.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJson
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }

            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return Plain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            // Types that MiniJSON doesn't know it writes as their ToString() string; here
            // Newtonsoft serializes them instead, an object by its public members.
            return JsonConvert.SerializeObject(obj);
        }

        private static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(property => property.Name, property => Plain(property.Value));
                case JTokenType.Array:
                    return token.Select(Plain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
