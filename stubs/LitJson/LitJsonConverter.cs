// Part of the LitJson replacement: a Newtonsoft.Json converter that reads through JsonMapper's importers (and `object` as plain values) or writes through its exporters.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    internal sealed class LitJsonConverter : JsonConverter
    {
        private readonly bool _reading;

        public LitJsonConverter(bool reading)
        {
            _reading = reading;
        }

        public override bool CanRead => _reading;

        public override bool CanWrite => !_reading;

        public override bool CanConvert(Type objectType)
        {
            return _reading
                ? objectType == typeof(object) || JsonMapper.Importers.ContainsKey(Nullable.GetUnderlyingType(objectType) ?? objectType)
                : JsonMapper.Exporters.ContainsKey(objectType);
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            object value = Plain(token);

            if (objectType == typeof(object))
            {
                return value;
            }

            if (value != null
                && JsonMapper.Importers.TryGetValue(Nullable.GetUnderlyingType(objectType) ?? objectType, out var byJsonType)
                && byJsonType.TryGetValue(value.GetType(), out var importer))
            {
                return importer(value);
            }

            return token.ToObject(objectType);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
        {
            JsonMapper.Exporters[value.GetType()](value, new JsonWriter(writer));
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
                    object value = ((JValue)token).Value;
                    return value is long number && number >= int.MinValue && number <= int.MaxValue ? (int)number : value;
            }
        }
    }
}
