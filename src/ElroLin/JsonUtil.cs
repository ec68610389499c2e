/*
 * Turns JSON text into plain .NET values: objects become Dictionary<string, object>, arrays become
 * List<object>, and numbers, strings and booleans become their .NET values, all through
 * JsonDocument. FromJson<T> then fills a new model from such a dictionary by matching each key to
 * a field through ModelFields.Find and converting the value with ModelFields.Set. ToJson goes the
 * other way over ModelFields.Of. RandomSortList is a separate helper that shuffles a copy of a
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace ElroLin
{
    /// <summary>
    /// JSON to dictionaries, lists and values (an absent key reads as null), and models to and from
    /// JSON by their private fields.
    /// </summary>
    public class JsonUtil
    {
        public static IDictionary FromJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                // The whole tree is copied into .NET objects before the JsonDocument is disposed.
                // A root that is not an object gives null.
                return value(doc.RootElement) as IDictionary;
            }
        }

        private static object value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = value(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    // Arrays come back as List<object>, which is an IList, so callers can cast a
                    // value such as index["bundles"] to IList.
                    return e.EnumerateArray().Select(value).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    int i;
                    long l;
                    // Each number takes the smallest type that holds it: 5 gives an int,
                    // 3000000000 (above int's maximum) gives a long, and 1.5 gives a double.
                    if (e.TryGetInt32(out i)) return i;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    // JSON null, and any other kind, reads as null.
                    return null;
            }
        }

        public static T FromJson<T>(string json) where T : new()
        {
            return FromJson<T>(FromJson(json));
        }

        /// <summary>
        /// A model filled from the dictionary's keys by field name.
        /// </summary>
        public static T FromJson<T>(IDictionary data) where T : new()
        {
            T model = new T();
            foreach (DictionaryEntry entry in data)
            {
                // Keys are matched without regard to case. Keys that match no field are skipped,
                // and fields with no key keep their defaults.
                FieldInfo f = ModelFields.Find(typeof(T), entry.Key.ToString());
                if (f != null) ModelFields.Set(model, f, entry.Value);
            }
            return model;
        }

        /// <summary>
        /// The models as a JSON array of their fields, without the auto-increment id.
        /// </summary>
        public static string ToJson<T>(List<T> list)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            foreach (T item in list)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (FieldInfo f in ModelFields.Of(item.GetType()))
                {
                    // Each row is keyed by field name, and values are handed to the serializer as
                    // they are.
                    if (!ModelFields.IsAutoIncrement(f)) row[f.Name] = f.GetValue(item);
                }
                rows.Add(row);
            }
            return JsonSerializer.Serialize(rows, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }

        /// <summary>
        /// A shuffled copy of the list.
        /// </summary>
        public static List<T> RandomSortList<T>(List<T> list)
        {
            List<T> copy = new List<T>(list);
            // This is a Fisher–Yates pass. From the end, each slot i swaps with a random j in
            // 0..i; Range's upper bound is exclusive, hence i+1. The caller's list is left
            // unchanged, and a list of zero or one items comes back as an unchanged copy.
            for (int i = copy.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T t = copy[i];
                copy[i] = copy[j];
                copy[j] = t;
            }
            return copy;
        }
    }
}
