// Stand-in for UnityEngine's JsonUtility (Unity engine, not available here): Unity's serialized fields as JSON.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's JsonUtility also has FromJsonOverwrite, which this stub does not provide.
    /// </summary>
    public static class JsonUtility
    {
        // The object's serialized fields; Object references as {"instanceID": id}, enums as numbers.
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
            {
                return "";
            }
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            }
            if (string.IsNullOrWhiteSpace(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            object obj = Serialization.New(type);
            Read(json, obj);
            return obj;
        }

        private static void Read(string json, object target)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    Serialization.Populate(target, doc.RootElement, null, null, false);
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (SerializedMember m in Serialization.Members(obj.GetType()))
            {
                if (m.IsField)
                {
                    writer.WritePropertyName(m.Name);
                    WriteValue(writer, m.Get(obj), m.Type, depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object o && o != null ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
                return;
            }
            if (value == null)
            {
                value = Serialization.DefaultFor(type, depth);
                if (value == null)
                {
                    writer.WriteNullValue();
                    return;
                }
            }
            if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(string) || type == typeof(char))
            {
                writer.WriteStringValue(value.ToString());
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(value);
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    writer.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (type == typeof(float))
                {
                    writer.WriteNumberValue((float)value);
                }
                else
                {
                    writer.WriteNumberValue(d);
                }
            }
            else if (type == typeof(ulong))
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
            }
            else if (type.IsArray || Serialization.IsList(type))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    WriteValue(writer, item, elementType, depth + 1);
                }
                writer.WriteEndArray();
            }
            else
            {
                WriteObject(writer, value, depth + 1);
            }
        }
    }
}
