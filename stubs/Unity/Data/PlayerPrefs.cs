// Stand-in for UnityEngine.PlayerPrefs (saved key/value settings): kept in a JSON file (UNITY_PLAYERPREFS, default ./playerprefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no Save, DeleteKey or DeleteAll methods, and
    /// GetFloat has no overload without a default value.
    /// </summary>
    public static class PlayerPrefs
    {
        struct Entry
        {
            public char type;
            public object value;
            public Entry(char type, object value) { this.type = type; this.value = value; }
        }

        static readonly object s_Lock = new object();
        static Dictionary<string, Entry> s_Values;
        static string s_FilePath;

        /// <summary>
        /// Unity's PlayerPrefs has no such property. Setting it here discards the values held in
        /// memory and reloads them from the new file.
        /// </summary>
        public static string filePath
        {
            get { lock (s_Lock) { EnsureLoaded(); return s_FilePath; } }
            set { lock (s_Lock) { LoadFrom(value); } }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return TryGet(key, 'i', out object v) ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return TryGet(key, 'f', out object v) ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return TryGet(key, 's', out object v) ? (string)v : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, new Entry('i', value)); }
        public static void SetFloat(string key, float value) { Set(key, new Entry('f', value)); }
        public static void SetString(string key, string value) { Set(key, new Entry('s', value ?? "")); }

        public static bool HasKey(string key)
        {
            lock (s_Lock) { EnsureLoaded(); return key != null && s_Values.ContainsKey(key); }
        }

        static bool TryGet(string key, char type, out object value)
        {
            lock (s_Lock)
            {
                EnsureLoaded();
                value = null;
                if (key == null || !s_Values.TryGetValue(key, out Entry e) || e.type != type) return false;
                value = e.value;
                return true;
            }
        }

        static void Set(string key, Entry entry)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (s_Lock)
            {
                EnsureLoaded();
                s_Values[key] = entry;
                // Unity keeps changes in memory until PlayerPrefs.Save or quit. This stub rewrites
                // the whole file, through a temporary copy, on every Set.
                Write();
            }
        }

        static void EnsureLoaded()
        {
            if (s_Values != null) return;
            string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
            LoadFrom(string.IsNullOrEmpty(env) ? "playerprefs.json" : env);
        }

        static void LoadFrom(string path)
        {
            s_FilePath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "playerprefs.json" : path);
            s_Values = new Dictionary<string, Entry>();
            if (!File.Exists(s_FilePath)) return;
            try
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(s_FilePath));
                if (doc.RootElement.ValueKind != JsonValueKind.Object) return;
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind != JsonValueKind.Object || !p.Value.TryGetProperty("t", out JsonElement t) || !p.Value.TryGetProperty("v", out JsonElement v)) continue;
                    switch (t.GetString())
                    {
                        case "i": s_Values[p.Name] = new Entry('i', v.GetInt32()); break;
                        case "f": s_Values[p.Name] = new Entry('f', v.ValueKind == JsonValueKind.String ? float.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetSingle()); break;
                        case "s": s_Values[p.Name] = new Entry('s', v.GetString() ?? ""); break;
                    }
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidOperationException)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + s_FilePath + ": " + ex.Message);
            }
        }

        static void Write()
        {
            string dir = Path.GetDirectoryName(s_FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            string temp = s_FilePath + ".tmp";
            using (FileStream fs = File.Create(temp))
            using (var w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, Entry> kv in s_Values)
                {
                    w.WriteStartObject(kv.Key);
                    w.WriteString("t", kv.Value.type.ToString());
                    switch (kv.Value.value)
                    {
                        case int i: w.WriteNumber("v", i); break;
                        case float f when float.IsFinite(f): w.WriteNumber("v", f); break;
                        case float f: w.WriteString("v", f.ToString("R", CultureInfo.InvariantCulture)); break;
                        default: w.WriteString("v", (string)kv.Value.value); break;
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            File.Move(temp, s_FilePath, true);
        }
    }
}
