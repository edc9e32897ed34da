// What the screen shows, as text: the active screens and popups with their texts, the player's
// progress, and in play the score, moves, targets and the board.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the running game into plain text: a line of player progress, a line for each showing
/// screen with its texts, then the map or the level in play when the game state calls for it.
/// </summary>
public static class ScreenText
{
    /// <summary>
    /// A component counts as a screen if it is a Popup or EventSale, or if its type name starts
    /// with GUI_ or Pop_. Both the screen list and OwnScreen use this test.
    /// </summary>
    static bool IsScreen(Component c)
    {
        string n = c.GetType().Name;
        return c is Popup || c is EventSale || n.StartsWith("GUI_") || n.StartsWith("Pop_");
    }

    public static string Describe()
    {
        var sb = new StringBuilder();
        GameManager gm = GameManager.Instance;
        PlayerProperty p = gm.player;
        sb.Append("state ").Append(gm.gameState).Append(" | coins ").Append(p.coins).Append(" | lives ").Append(p.life)
          .Append(p.isUnlimitLife ? " (unlimited)" : "").Append(" | stars ").Append(p.stars).Append(" | open level ").Append(p.openLevel)
          .Append(" | boosters bomb ").Append(p.boosterBomb).Append(" row ").Append(p.boosterRow).Append(" column ").Append(p.boosterColumn).Append(" color ").Append(p.boosterColor).Append('\n');
        // GameScene.Showing keeps a screen that has a canvas of its own only while that canvas is
        // active in the hierarchy.
        foreach (MonoBehaviour screen in Object.FindObjectsOfType<MonoBehaviour>().Where(s => IsScreen(s) && GameScene.Showing(s)))
        {
            // Empty texts are dropped, and so are texts whose nearest screen is a nested one, so
            // each text prints under exactly one screen. Newlines become spaces to keep a screen
            // on a single line.
            string texts = string.Join(" | ", screen.GetComponentsInChildren<Text>()
                .Where(t => t.text.Length > 0 && OwnScreen(t) == screen).Select(t => t.name + ": " + t.text.Replace("\n", " ")));
            sb.Append('[').Append(screen.GetType().Name).Append(']').Append(texts.Length > 0 ? " " + texts : "").Append('\n');
        }
        MapMaker map = MapMaker.Instance;
        if (gm.gameState == GameState.Map && map != null)
        {
            sb.Append("map chapter ").Append(map.number).Append(": ");
            // Each active level prints its id. If its number text shows, it is open and reports
            // how many active star images carry spr_StarOpen; otherwise it is locked. Its position
            // follows, e.g. "12(open 2*)@(1.5,-3)".
            sb.Append(string.Join(" ", map.levels.Where(l => l.gameObject.activeInHierarchy).Select(l =>
                l.id + (l.txt_Number.gameObject.activeSelf ? "(open " + l.imgStars.Count(s => s.gameObject.activeSelf && s.sprite == map.spr_StarOpen) + "*)" : "(locked)")
                + "@" + P(l.transform.position))));
            if (map.player.gameObject.activeInHierarchy) sb.Append(" | player@").Append(P(map.player.transform.position));
            GameObject[] gifts = GUIManager.Instance.mapScene.giftManager.iconGift.Where(g => g.activeInHierarchy).ToArray();
            if (gifts.Length > 0) sb.Append(" | gifts@").Append(string.Join(" ", gifts.Select(g => P(g.transform.position))));
            sb.Append('\n');
            // A building reads "(built)" at its maximum level, or else the star price of its next
            // upgrade.
            sb.Append("buildings: ").Append(string.Join(" ", Object.FindObjectsOfType<MapBuilding>().Where(b => b.gameObject.activeInHierarchy)
                .Select(b => b.name + (b.IsMaxLevel() ? "(built)" : "(next " + b.GetPriceUpgade() + "*)") + "@" + P(b.transform.position)))).Append('\n');
        }
        Container box = Container.Instance;
        // The board is printed only in the Play, PrepareLevel, Win and Lose states, and only while
        // the Container holds a level.
        if (box != null && box.level != null && (gm.gameState == GameState.Play || gm.gameState == GameState.PrepareLevel || gm.gameState == GameState.Win || gm.gameState == GameState.Lose))
        {
            Level level = box.level;
            // Targets of type None are skipped. A colour is shown only for Ball targets whose
            // colour is not negative, e.g. "Ball/2 15".
            sb.Append("level ").Append(level.levelNumber).Append(" | score ").Append(box.score).Append(" | ").Append(level.limitType == LimitType.Move ? "moves left " : "time left ").Append(level.limit)
              .Append(" | targets ").Append(string.Join(", ", level.targets.Where(t => t.type != TargetType.None).Select(t => t.type + (t.color >= 0 && t.type == TargetType.Ball ? "/" + t.color : "") + " " + t.amount))).Append('\n');
            sb.Append("balls: ").Append(string.Join(" ", box.listBalls.Where(b => b != null && b.gameObject.activeInHierarchy)
                .Select(b => b.type + "/" + b.color + "@" + P(b.transform.position)))).Append('\n');
            sb.Append("blocks: ").Append(string.Join(" ", box.listBlocks.Where(b => b != null && b.gameObject.activeInHierarchy)
                .Select(b => b.type + "/" + b.color + " x" + b.strong + "@" + P(b.transform.position)))).Append('\n');
        }
        // The trim removes the newline left after the last section.
        return sb.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// Climbs from the component's own object through its parents and returns the first screen it
    /// meets, or null if there is none.
    /// </summary>
    static MonoBehaviour OwnScreen(Component c)
    {
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            MonoBehaviour s = t.GetComponents<MonoBehaviour>().FirstOrDefault(IsScreen);
            if (s != null) return s;
        }
        return null;
    }

    static string P(Vector3 v)
    {
        // Uses at most two decimals in the invariant culture: 2.456 prints as 2.46 and -3 as -3.
        return "(" + v.x.ToString("0.##", CultureInfo.InvariantCulture) + "," + v.y.ToString("0.##", CultureInfo.InvariantCulture) + ")";
    }
}
