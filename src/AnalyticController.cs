using System.Collections;
using UnityEngine;

/// <summary>
/// Game events for the analytics server, sent through NetworkManager (/detect/event/); the device
/// is registered once (/detect/analytics/) when the controller starts.
/// </summary>
public class AnalyticController : TSingleton<AnalyticController>
{
    void Start()
    {
        StartCoroutine(InitAnalytic());
    }

    /// <summary>
    /// Waits one frame so GameManager.Start has asked for the advertising id that InitAnalytic sends.
    /// </summary>
    IEnumerator InitAnalytic()
    {
        yield return null;
        TSingleton<NetworkManager>.Instance.InitAnalytic();
    }

    public void LogEvent(string name)
    {
        TSingleton<NetworkManager>.Instance.SendAnalytic(name, 1);
    }

    /// <summary>
    /// Level start: data is GameManager.GetAnalyticPlayerData (coins, then the Bomb, Column, Row and
    /// Color booster counts).
    /// </summary>
    public void LogEvent_Level(int level, string[] data)
    {
        string[] names = { "coins", "booster_bomb", "booster_column", "booster_row", "booster_color" };
        int count = Mathf.Min(names.Length, data.Length);
        AnalyticParam[] ps = new AnalyticParam[count];
        for (int i = 0; i < count; i++)
        {
            ps[i] = Param(names[i], data[i], "int");
        }
        TSingleton<NetworkManager>.Instance.SendAnalytic("Level_" + level.ToString("D3"), ps, level);
    }

    public void LogEvent_Leaderboard(string type)
    {
        AnalyticParam[] ps = { Param("type", type, "string") };
        TSingleton<NetworkManager>.Instance.SendAnalytic("leaderboard", ps, 1);
    }

    /// <summary>
    /// type is IAPType.NONE when the item was paid with coins.
    /// </summary>
    public void LogEvent_Buy(IAPType type, string level, string item)
    {
        AnalyticParam[] ps = {
            Param("product", type.ToString(), "string"),
            Param("level", level, "int"),
            Param("item", item, "string")
        };
        TSingleton<NetworkManager>.Instance.SendAnalytic("buy", ps, 1);
    }

    /// <summary>
    /// source is how the life was got ("Coin" or "Video").
    /// </summary>
    public void LogEvent_Life(int level, string source)
    {
        AnalyticParam[] ps = {
            Param("level", level.ToString(), "int"),
            Param("source", source, "string")
        };
        TSingleton<NetworkManager>.Instance.SendAnalytic("buy_life", ps, 1);
    }

    public void LogEvent_Build(int chapter, int openLevel, int stars)
    {
        AnalyticParam[] ps = {
            Param("chapter", chapter.ToString(), "int"),
            Param("level", openLevel.ToString(), "int"),
            Param("stars", stars.ToString(), "int")
        };
        TSingleton<NetworkManager>.Instance.SendAnalytic("build", ps, chapter);
    }

    AnalyticParam Param(string name, string value, string type)
    {
        AnalyticParam p = new AnalyticParam();
        p.param_name = name;
        p.param_value_type = type;
        p.param_value = value;
        return p;
    }
}
