// Stand-in for the Unity engine (UnityEngine): JsonUtility, with Unity's serializer rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Fields only: public ones and [SerializeField] non-public ones, not static, readonly or
    /// [NonSerialized]. Numbers, bools, strings, enums (as numbers), one-dimensional arrays and List&lt;T&gt;
    /// of these, and nested [Serializable] classes and structs. FromJson runs the parameterless
    /// constructor when there is one (else the object is made without any), then sets the fields the
    /// JSON holds; the others keep what the constructor gave them.
    /// </summary>
    public static class JsonUtility
    {
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T FromJson<T>(string json) => FromJson(json, typeof(T)) is T value ? value : default;

        /// <summary>
        /// Unity's JsonUtility.FromJson throws an ArgumentException for types derived from
        /// MonoBehaviour or ScriptableObject. This stub has no such check, so it builds an instance
        /// of any type through its parameterless constructor.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                return Read(doc.RootElement, type, null);
            }
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
                Write(writer, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        static object Read(JsonElement e, Type t, object current)
        {
            var element = ElementType(t);
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
            if (t.IsEnum || t.IsPrimitive)
            {
                if (e.ValueKind != JsonValueKind.Number) return current;
                if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
                return e.TryGetInt64(out var whole) ? Convert.ChangeType(whole, t) : Convert.ChangeType(e.GetDouble(), t);
            }
            if (element != null)
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in e.EnumerateArray()) list.Add(Read(item, element, null));
                if (!t.IsArray) return list;
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            var obj = current ?? Create(t);
            foreach (var field in Fields(t))
                if (e.TryGetProperty(field.Name, out var value))
                    field.SetValue(obj, Read(value, field.FieldType, field.GetValue(obj)));
            return obj;
        }

        static void Write(Utf8JsonWriter w, object v, Type t)
        {
            var element = ElementType(t);
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (element != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) Write(w, item, element);
                w.WriteEndArray();
            }
            else
            {
                // A null nested object is written with its fields' defaults, as Unity does.
                v ??= RuntimeHelpers.GetUninitializedObject(t);
                w.WriteStartObject();
                foreach (var field in Fields(t))
                {
                    w.WritePropertyName(field.Name);
                    Write(w, field.GetValue(v), field.FieldType);
                }
                w.WriteEndObject();
            }
        }

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>The serialized fields, base class first, in declaration order.</summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            if (t.BaseType != null && t.BaseType != typeof(object) && t.BaseType != typeof(ValueType))
                foreach (var field in Fields(t.BaseType)) yield return field;
            foreach (var field in t.GetFields(DeclaredFields))
                if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                    && IsSerializable(field.FieldType))
                    yield return field;
        }

        static bool IsSerializable(Type t)
        {
            var element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializable(element);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            // Fields whose type derives from Object are left out here, so they are neither written
            // nor read. Unity's JsonUtility writes such a reference as an instance ID.
            return (t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine"))
                && !t.IsGenericType && !t.IsAbstract && t.Namespace != "System"
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }
    }
}
