// Stand-in for LitJson.JsonMapper (LitJson): JSON text to objects and back over Newtonsoft.Json, applying the registered importers and exporters.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LitJson
{
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    public static class JsonMapper
    {
        internal static readonly Dictionary<Type, Dictionary<Type, Func<object, object>>> Importers = new Dictionary<Type, Dictionary<Type, Func<object, object>>>();
        internal static readonly Dictionary<Type, Action<object, JsonWriter>> Exporters = new Dictionary<Type, Action<object, JsonWriter>>();

        private static readonly JsonSerializerSettings ReadSettings = Settings(true);
        private static readonly JsonSerializerSettings WriteSettings = Settings(false);

        public static T ToObject<T>(string json)
        {
            // Malformed input raises Newtonsoft.Json exceptions here, whereas LitJson's own mapper
            // raises its JsonException.
            return JsonConvert.DeserializeObject<T>(json, ReadSettings);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, WriteSettings);
        }

        public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            if (!Importers.TryGetValue(typeof(TValue), out Dictionary<Type, Func<object, object>> byJsonType))
            {
                Importers[typeof(TValue)] = byJsonType = new Dictionary<Type, Func<object, object>>();
            }

            byJsonType[typeof(TJson)] = value => importer((TJson)value);
        }

        public static void RegisterExporter<T>(ExporterFunc<T> exporter)
        {
            Exporters[typeof(T)] = (value, writer) => exporter((T)value, writer);
        }

        private static JsonSerializerSettings Settings(bool reading)
        {
            return new JsonSerializerSettings
            {
                ContractResolver = new LitJsonContractResolver(),
                Converters = { new LitJsonConverter(reading) },
                DateParseHandling = DateParseHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };
        }
    }
}
