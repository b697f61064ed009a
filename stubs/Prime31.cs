// Stand-in for the Prime31 plug-ins' JSON helpers: they hand on to System.Text.Json (fields included).
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public static class Json
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string encode(object obj)
        {
            return JsonSerializer.Serialize(obj, Options);
        }

        // rootElement names a property of the top object to decode instead of the whole text.
        public static T decode<T>(string json, string rootElement = null)
        {
            if (rootElement == null)
                return JsonSerializer.Deserialize<T>(json, Options);
            using (JsonDocument doc = JsonDocument.Parse(json))
                return doc.RootElement.GetProperty(rootElement).Deserialize<T>(Options);
        }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(Json.encode(obj));
        }
    }
}
