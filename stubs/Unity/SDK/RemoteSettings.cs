// Stand-in for UnityEngine.RemoteSettings (Unity's remote-config service): values from a local JSON file, no network.
// The file is named by the environment variable UNITY_REMOTE_SETTINGS, or by RemoteSettings.filePath (which wins when
// set): one flat JSON object of key: value; a string value is returned as is, any other value as its raw JSON text.
// Without a file, or for a missing key, the getters return the default the caller passes.
// Updated is raised (after the file is read again): on the frame after a handler is added (once per frame, however many
// were added), and at once whenever the host or a test calls RemoteSettings.Refresh(). Handlers whose target is a
// destroyed engine object are dropped rather than called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static string filePath;

        static UpdatedEventHandler s_Updated;
        static bool s_Scheduled;
        static int s_ScheduledFrame;
        static Dictionary<string, string> s_Values = new Dictionary<string, string>();

        public static event UpdatedEventHandler Updated
        {
            add
            {
                s_Updated += value;
                if (!s_Scheduled)
                {
                    s_Scheduled = true;
                    s_ScheduledFrame = Time.frameCount;
                    Engine.BeforeUpdate += OnNextFrame;
                }
            }
            remove { s_Updated -= value; }
        }

        static void OnNextFrame()
        {
            if (Time.frameCount <= s_ScheduledFrame) return;
            Engine.BeforeUpdate -= OnNextFrame;
            s_Scheduled = false;
            Refresh();
        }

        public static void Refresh()
        {
            Load();
            if (s_Updated == null) return;
            foreach (Delegate d in s_Updated.GetInvocationList())
            {
                if (d.Target is Object o && o == null)
                {
                    s_Updated -= (UpdatedEventHandler)d;
                    continue;
                }
                ((UpdatedEventHandler)d)();
            }
        }

        static void Load()
        {
            var values = new Dictionary<string, string>();
            string path = string.IsNullOrEmpty(filePath) ? Environment.GetEnvironmentVariable("UNITY_REMOTE_SETTINGS") : filePath;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("RemoteSettings: cannot read " + path + ": " + e.Message);
                }
            }
            else if (!string.IsNullOrEmpty(path))
            {
                Debug.LogWarning("RemoteSettings: no file " + path);
            }
            s_Values = values;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return s_Values.TryGetValue(key, out string value) ? value : defaultValue;
        }
    }
}
