// Stand-in for the Unity engine (UnityEngine.JsonUtility): JSON of the public and [SerializeField] fields, as Unity writes it.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Fields only (public, or marked [SerializeField]; not [NonSerialized]); properties are left out. Missing
    /// members keep their defaults and unknown ones are ignored; names are case-sensitive.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        public static string ToJson(object obj)
        {
            return obj == null ? string.Empty : JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        private static void FieldsOnly(JsonTypeInfo info)
        {
            // Non-object kinds and System types keep the default contract, so FromJson of a
            // top-level array or primitive succeeds here and a Dictionary field is written and
            // read, unlike Unity, which throws for a top-level array or primitive and skips
            // dictionaries.
            if (info.Kind != JsonTypeInfoKind.Object || info.Type.Namespace?.StartsWith("System", StringComparison.Ordinal) == true)
            {
                return;
            }
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (!(info.Properties[i].AttributeProvider is FieldInfo f) || !Serialized(f))
                {
                    info.Properties.RemoveAt(i);
                }
            }
            if (info.Type.IsValueType)
            {
                return;
            }
            info.CreateObject ??= () => RuntimeHelpers.GetUninitializedObject(info.Type);
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serialized(f))
                    {
                        JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = f.GetValue;
                        p.Set = f.SetValue;
                        info.Properties.Add(p);
                    }
                }
            }
        }

        private static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                && !typeof(Delegate).IsAssignableFrom(f.FieldType);
        }
    }
}
