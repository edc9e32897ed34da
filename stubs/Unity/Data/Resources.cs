// Stand-in for UnityEngine.Resources (asset loading): files under Application.dataPath/Resources as TextAssets, plus objects the host registers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };
        static readonly Dictionary<string, List<Object>> s_Registered = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Unity's Resources class has no Register method.
        /// </summary>
        public static void Register(string path, Object obj)
        {
            string key = Normalize(path);
            lock (s_Registered)
            {
                if (!s_Registered.TryGetValue(key, out List<Object> list)) s_Registered[key] = list = new List<Object>();
                list.RemoveAll(o => ReferenceEquals(o, null) || o.GetType() == obj?.GetType());
                if (!ReferenceEquals(obj, null)) list.Add(obj);
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            Type type = systemTypeInstance ?? typeof(Object);
            string key = Normalize(path);
            lock (s_Registered)
            {
                if (s_Registered.TryGetValue(key, out List<Object> list))
                    foreach (Object o in list)
                        if (o != null && type.IsInstanceOfType(o)) return o;
            }
            // On disk, only TextAssets with these three extensions are found, whereas Unity also
            // loads other asset types and text files such as .xml or .csv.
            if (!type.IsAssignableFrom(typeof(TextAsset)) || string.IsNullOrEmpty(Application.dataPath)) return null;
            string basePath = Path.Combine(Application.dataPath, "Resources", key);
            foreach (string ext in s_TextExtensions)
            {
                string file = basePath + ext;
                if (!File.Exists(file)) continue;
                var asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = Path.GetFileName(key);
                return asset;
            }
            return null;
        }

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }
    }
}
