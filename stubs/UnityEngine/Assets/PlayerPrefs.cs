// Stand-in for UnityEngine's PlayerPrefs (Unity engine, not available here): a JSON file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        // Key -> int, float or string; loaded on first use from the current persistentDataPath.
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        static PlayerPrefs()
        {
            Host.OnReset += () =>
            {
                values = null;
                loadedFrom = null;
            };
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        // File: {"int": {key: n}, "float": {key: x}, "string": {key: "s"}}.
        public static void Save()
        {
            Dictionary<string, object> current = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            using (FileStream stream = File.Create(loadedFrom))
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                WriteSection<int>(writer, current, "int", (w, v) => w.WriteNumberValue(v));
                WriteSection<float>(writer, current, "float", (w, v) => w.WriteNumberValue(v));
                WriteSection<string>(writer, current, "string", (w, v) => w.WriteStringValue(v));
                writer.WriteEndObject();
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the whole file on every SetInt or SetString, unlike Unity, which keeps
            // changes in memory until Save is called or the application quits.
            Save();
        }

        private static void WriteSection<T>(Utf8JsonWriter writer, Dictionary<string, object> current, string name, Action<Utf8JsonWriter, T> write)
        {
            writer.WriteStartObject(name);
            foreach (KeyValuePair<string, object> pair in current)
            {
                if (pair.Value is T value)
                {
                    writer.WritePropertyName(pair.Key);
                    write(writer, value);
                }
            }
            writer.WriteEndObject();
        }

        // Reloads when persistentDataPath has changed since the last load.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (values == null || file != loadedFrom)
                {
                    values = Load(file);
                    loadedFrom = file;
                }
                return values;
            }
        }

        private static Dictionary<string, object> Load(string file)
        {
            var loaded = new Dictionary<string, object>();
            if (!File.Exists(file))
            {
                return loaded;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    JsonElement section;
                    if (doc.RootElement.TryGetProperty("int", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            loaded[p.Name] = p.Value.GetInt32();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("float", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            loaded[p.Name] = p.Value.GetSingle();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("string", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            loaded[p.Name] = p.Value.GetString();
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException)
            {
                Debug.LogWarning("PlayerPrefs: ignoring unreadable " + file + ": " + e.Message);
            }
            return loaded;
        }
    }
}
