// Stand-in for UnityEngine.Application and SystemInfo: values from settings (environment variables) the host may also set.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>The folder that holds Resources/ (UNITY_DATA_PATH; default: ./src when that holds Resources, else the program's folder).</summary>
        public static string dataPath { get; set; } = DefaultDataPath();
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
        /// <summary>
        /// Set from UNITY_PLATFORM (enum name or number), defaulting to Android, and assignable;
        /// Unity reports the running platform and has no setter.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        public static string version { get; set; } = "1.0";
        public static SystemLanguage systemLanguage { get; set; } = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        public static string lastOpenedURL { get; private set; }
        public static event Action<string> urlOpened;

        static string DefaultDataPath()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            if (Directory.Exists(Path.Combine("src", "Resources"))) return Path.GetFullPath("src");
            return AppContext.BaseDirectory.TrimEnd('/', '\\');
        }

        public static void OpenURL(string url)
        {
            // The stub itself opens nothing: it only records, logs and raises urlOpened, whereas
            // Unity hands the URL to the system.
            lastOpenedURL = url;
            Debug.Log("OpenURL " + url);
            urlOpened?.Invoke(url);
        }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            delegateMethod?.Invoke("", false, "advertising identifier not available");
            return false;
        }

        /// <summary>Writes what the renderer shows; the renderer stand-in draws nothing, so the image is blank.</summary>
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
        /// <summary>
        /// superSize is ignored, so the image stays screen-sized, whereas Unity multiplies the
        /// capture resolution by it.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            var tex = new Texture2D(Math.Max(1, Screen.width), Math.Max(1, Screen.height));
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, tex.EncodeToPNG());
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "device-" + Environment.MachineName.ToLowerInvariant();
        public static string deviceModel { get; set; } = "Headless";
        public static string deviceName { get; set; } = Environment.MachineName;
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
    }
}
