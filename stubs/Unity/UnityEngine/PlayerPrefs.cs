// Stand-in for Unity: player preferences, kept as prefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "prefs.json";
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every change writes the file at once, unlike Unity, which keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            var file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                foreach (var pair in Values)
                {
                    if (pair.Value is int number)
                    {
                        writer.WriteNumber(pair.Key, number);
                    }
                    else
                    {
                        writer.WriteString(pair.Key, (string)pair.Value);
                    }
                }

                writer.WriteEndObject();
            }
        }

        internal static void Reset()
        {
            values = null;
            loadedFrom = null;
        }

        private static string FilePath
        {
            get { return Path.GetFullPath(Path.Combine(Application.persistentDataPath, FileName)); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                var file = FilePath;
                if (values == null || loadedFrom != file)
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
                using (var document = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    foreach (var property in document.RootElement.EnumerateObject())
                    {
                        if (property.Value.ValueKind == JsonValueKind.Number && property.Value.TryGetInt32(out var number))
                        {
                            loaded[property.Name] = number;
                        }
                        else if (property.Value.ValueKind == JsonValueKind.String)
                        {
                            loaded[property.Name] = property.Value.GetString();
                        }
                    }
                }
            }
            catch (JsonException exception)
            {
                Debug.LogWarning("PlayerPrefs: " + file + " is not valid JSON: " + exception.Message);
            }

            return loaded;
        }
    }
}
