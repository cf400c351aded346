// Stand-in for UnityEngine.JsonUtility (the engine is not rebuilt): (de)serializes the fields Unity's serializer sees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var t = obj.GetType();
            var ms = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var w = new Utf8JsonWriter(ms, options))
            {
                if (IsComposite(t)) WriteObject(w, obj, t, 0);
                else { w.WriteStartObject(); w.WriteEndObject(); }
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            return ReadObject(Parse(json), Create(type), type, 0);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            ReadObject(Parse(json), objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        static JsonObject Parse(string json)
        {
            try
            {
                var doc = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
                if (JsonNode.Parse(json, null, doc) is JsonObject o) return o;
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            throw new ArgumentException("JSON must represent an object type.");
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        static bool IsComposite(Type t) =>
            !IsLeaf(t) && !t.IsArray && !t.IsGenericType && !t.IsAbstract && !t.IsInterface
            && t.Assembly != typeof(object).Assembly && !t.IsPointer;

        static bool CanSerialize(Type t, bool element = false)
        {
            if (IsLeaf(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t.IsArray || IsList(t))
                return !element && (!t.IsArray || t.GetArrayRank() == 1) && CanSerialize(ElementType(t), true);
            // Fields that reference a UnityEngine.Object are skipped here, while Unity's ToJson
            // writes them as an object holding the instance ID.
            if (typeof(Object).IsAssignableFrom(t) || !IsComposite(t)) return false;
            return t.IsSerializable || (t.IsValueType && t.Assembly == typeof(JsonUtility).Assembly);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                if (!(c.Assembly == typeof(JsonUtility).Assembly && typeof(Object).IsAssignableFrom(c))) chain.Insert(0, c);
            foreach (var c in chain)
                foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType))
                        yield return f;
        }

        static object Create(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
                foreach (var f in Fields(t))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v);
                if (double.IsFinite(d)) { if (t == typeof(float)) w.WriteNumberValue((float)v); else w.WriteNumberValue(d); }
                else w.WriteRawValue(d.ToString(CultureInfo.InvariantCulture), true);
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsArray || IsList(t))
            {
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, ElementType(t), depth);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Create(t), t, depth);
        }

        static object ReadObject(JsonObject o, object target, Type t, int depth)
        {
            if (depth > MaxDepth) return target;
            foreach (var f in Fields(t))
                if (o.TryGetPropertyValue(f.Name, out var n))
                    f.SetValue(target, ReadValue(n, f.FieldType, f.GetValue(target), depth + 1));
            return target;
        }

        static object ReadValue(JsonNode n, Type t, object current, int depth)
        {
            if (n is JsonArray a && (t.IsArray || IsList(t)))
            {
                var et = ElementType(t);
                var items = new List<object>();
                foreach (var e in a) items.Add(ReadValue(e, et, Create(et), depth));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (n is JsonObject o && IsComposite(t))
                return ReadObject(o, current ?? Create(t), t, depth);
            if (!(n is JsonValue v)) return current;
            var kind = v.GetValueKind();
            if (t == typeof(string)) return kind == JsonValueKind.String ? v.GetValue<string>() : current;
            if (t == typeof(bool))
                return kind == JsonValueKind.True ? true : kind == JsonValueKind.False ? false : current;
            if (kind != JsonValueKind.Number || !(t.IsPrimitive || t.IsEnum)) return current;
            string raw = v.ToJsonString();
            if (t == typeof(float)) return float.Parse(raw, CultureInfo.InvariantCulture);
            if (t == typeof(double)) return double.Parse(raw, CultureInfo.InvariantCulture);
            decimal whole = decimal.Truncate(decimal.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture));
            if (t.IsEnum) return Enum.ToObject(t, (long)whole);
            if (t == typeof(char)) return (char)(int)whole;
            return Convert.ChangeType(whole, t, CultureInfo.InvariantCulture);
        }
    }
}
