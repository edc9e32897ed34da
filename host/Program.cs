// The start: does Unity's part. Builds the game's scene, runs the player loop and reads commands,
// one a line, from standard input: tap X Y, move X Y, key NAME, click Type.Method [args], type Type.field TEXT,
// wait SECONDS, screen, quit.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Settings.Apply(args);
        var host = new GameHost();
        host.Start();
        Console.WriteLine("started: " + host.Describe().Split('\n')[0]);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            Console.WriteLine(host.Command(line));
        }
        return 0;
    }
}

/// <summary>Settings, by environment variable or --name value argument.</summary>
public static class Settings
{
    /// <summary>The clan server: the stand-in's default address on this machine unless CLAN_SERVER_URL says another.</summary>
    public const string LocalServerUrl = "http://127.0.0.1:8765";
    public static string ServerUrl = LocalServerUrl;

    public static void Apply(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
            Environment.SetEnvironmentVariable(args[i].TrimStart('-').Replace('-', '_').ToUpperInvariant(), args[i + 1]);
        string data = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
        if (!string.IsNullOrEmpty(data)) Application.dataPath = Path.GetFullPath(data);
        string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        if (!string.IsNullOrEmpty(prefs)) PlayerPrefs.filePath = prefs;
        string seed = Environment.GetEnvironmentVariable("SEED");
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));
        ServerUrl = Environment.GetEnvironmentVariable("CLAN_SERVER_URL") ?? LocalServerUrl;
    }
}

/// <summary>The running game: its scene and the commands a player's hand would give.</summary>
public class GameHost
{
    public GameScene scene;

    public void Start()
    {
        scene = GameScene.Build();
        scene.Get<NetworkManager>().serverUrl = Settings.ServerUrl;
        // The developers' master user skips the store (IAPUnity.BuyProduct): no data copy turns it on.
        scene.Get<GameManager>().isMasterUser = false;
        Run(0.5f);
    }

    /// <summary>Runs frames for that long; a frame waits for the web replies still on their way.</summary>
    public void Run(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / Program.FrameTime - 1e-4));
        for (int i = 0; i < frames; i++)
        {
            PendingRequests.Wait(10f);
            Engine.Step(Program.FrameTime);
        }
    }

    public string Command(string line)
    {
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (parts[0])
            {
                case "tap": return Tap(F(parts[1]), F(parts[2]));
                case "move": return Move(F(parts[1]), F(parts[2]));
                case "key": return Key(parts[1]);
                case "click": return Click(parts[1], parts.Skip(2).ToArray());
                case "wait": Run(F(parts[1])); return "waited " + parts[1] + " s";
                case "type": return TypeText(parts[1], string.Join(" ", parts.Skip(2)));
                case "screen": return Describe();
                default: return "unknown command: " + parts[0];
            }
        }
        catch (Exception e)
        {
            return "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public string Tap(float x, float y)
    {
        string at = PointAt(x, y);
        Collider2D under = Physics2D.OverlapPoint(new Vector2(x, y));
        Input.PressMouse(0);
        Input.ReleaseMouse(0);
        Engine.Step(Program.FrameTime);
        return "tapped " + at + (under != null ? " on " + under.name : "");
    }

    /// <summary>The pointer moves to world point (X, Y) without a press, e.g. while dragging, for one frame.</summary>
    public string Move(float x, float y)
    {
        string at = PointAt(x, y);
        Engine.Step(Program.FrameTime);
        return "moved to " + at;
    }

    /// <summary>A key (Unity's name, e.g. c) held down for one frame.</summary>
    public string Key(string name)
    {
        Input.SetKey(name, true);
        Engine.Step(Program.FrameTime);
        Input.SetKey(name, false);
        return "held key " + name;
    }

    // Puts the pointer over world point (x, y); the point as the commands print it.
    static string PointAt(float x, float y)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
        return "(" + x.ToString(CultureInfo.InvariantCulture) + ", " + y.ToString(CultureInfo.InvariantCulture) + ")";
    }

    /// <summary>What no button calls: the store's answers and the grants that only a purchase makes.</summary>
    static readonly string[] StoreOnly = { "IAPUnity.BuySuccessful", "IAPUnity.BuyFail", "UnityInAppsIntegration", "AdsManager.Remove", "GameManager.AddProduct" };

    public string Click(string target, params string[] args)
    {
        // A scene's button may call a hidden screen of the scene (a popup's Show).
        string missing = Find(target, true, out Type type, out Component c, out string method);
        if (missing != null) return missing;
        if (StoreOnly.Contains(type.Name) || StoreOnly.Contains(type.Name + "." + method)) return "refused " + target + ": a store's answer or a purchase's grant, no button's";
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) return "no method " + target + " with " + args.Length + " argument(s)";
        object[] values = m.GetParameters().Select((p, i) => Parse(p.ParameterType, args[i])).ToArray();
        m.Invoke(c, values);
        Engine.Step(Program.FrameTime);
        return "clicked " + target + (args.Length > 0 ? " " + string.Join(" ", args) : "");
    }

    /// <summary>Types text into the input field that a field of the active component holds.</summary>
    public string TypeText(string target, string text)
    {
        string missing = Find(target, false, out Type type, out Component c, out string field);
        if (missing != null) return missing;
        if (!(type.GetField(field)?.GetValue(c) is UnityEngine.UI.InputField input)) return "no input field " + target;
        input.text = text;
        Engine.Step(Program.FrameTime);
        return "typed " + target + " " + text;
    }

    /// <summary>The component that Type.member or Type@object.member names: the active one of that type (on that
    /// object), else, if asked, the scene's hidden one; null when found, else what is missing.</summary>
    string Find(string target, bool orHidden, out Type type, out Component c, out string member)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), objectName = null;
        member = target.Substring(dot + 1);
        int at = typeName.IndexOf('@');
        if (at >= 0) { objectName = typeName.Substring(at + 1); typeName = typeName.Substring(0, at); }
        type = typeof(GameManager).Assembly.GetType(typeName) ?? typeof(UnityEngine.Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        c = null;
        if (type == null) return "no type " + typeName;
        c = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().LastOrDefault(x => (!(x is Behaviour b) || b.enabled) && (objectName == null || x.name == objectName));
        if (c == null && orHidden && objectName == null) c = scene.Get(type);
        return c == null ? "no active " + typeName : null;
    }

    object Parse(Type t, string s)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (typeof(Component).IsAssignableFrom(t))
            return UnityEngine.Object.FindObjectsOfType(t).Cast<Component>().FirstOrDefault(c => c.name == s);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    public string Describe() { return ScreenText.Describe(); }
}
