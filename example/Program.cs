/*
 * Runs the game headless from the console. Main starts the game, then passes each input line to
 * Game.Command and prints any reply. Start registers the scenes once, resets the engine loop,
 * loads the Loader and steps frames. Frames advances the loop and re-aims the simulated mouse at
 * the aimed world point each step. Commands set input state that takes effect on later frames,
 * work the options menu, switch scenes, or report the object tree and the player's state. Bad
 * numbers come back as a message instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: registers the scenes, opens the Loader and runs the game from typed commands.
public static class Game
{
    /// <summary>
    /// The names load accepts. Between can be loaded although AreaController has no entry for it.
    /// </summary>
    public static readonly string[] Scenes = { "Loader", "Home", "Between", "Level1", "Level2", "Level3", "Level4", "Boss" };
    /// <summary>
    /// press and release check keys first, which go through Input.SetKey as KeyCode names, then
    /// these buttons, which go through Input.SetButton.
    /// </summary>
    static readonly string[] buttons = { "Jump", "Ability", "Interact", "Pause" };
    static readonly string[] keys = { "UpArrow", "DownArrow" };
    static readonly string[] axes = { "Horizontal", "LookHorizontal", "LookVertical", "Mouse X", "Mouse Y" };

    /// <summary>
    /// Set by the sceneLoaded handler on every load; empty until the first load.
    /// </summary>
    public static string Scene = "";
    static bool started;
    // The world point the mouse is kept on (the camera moves, so it is set again each frame).
    static Vector2? aim;
    /// <summary>
    /// aim sets mouseMoved. mouseReset carries the move into the following frame so the axis can be
    /// cleared again.
    /// </summary>
    static bool mouseMoved, mouseReset;

    // Registers every scene, opens the Loader and runs frames (the Loader enters Home on the second).
    public static void Start(int frames = 2)
    {
        // The handler and the registrations are added once per process. A later Start only resets
        // the loop, the aim and the mouse, then reloads the Loader.
        if (!started)
        {
            started = true;
            SceneManager.sceneLoaded += (s, m) => Scene = s.name;
            Loader.Register();
            Levels.Register();
        }
        EngineLoop.Reset();
        aim = null;
        // The mouse rests above the middle of the screen until aimed.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height * 3 / 4);
        SceneManager.LoadScene("Loader");
        Frames(frames);
    }

    public static void Frames(int n)
    {
        // Stops early once the application is quitting, so any remaining frames are skipped.
        for (int i = 0; i < n && !Application.isQuitting; i++)
        {
            if (aim.HasValue && Camera.main)
                Input.mousePosition = Camera.main.WorldToScreenPoint(aim.Value);
            // Moving the mouse (for one frame) switches the cursor back from the stick to the mouse.
            if (mouseMoved || mouseReset)
                Input.SetAxis("Mouse X", mouseMoved ? 1 : 0);
            mouseReset = mouseMoved;
            mouseMoved = false;
            EngineLoop.Step();
        }
    }

    // Runs one command line and returns what it prints (empty for most commands).
    public static string Command(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty words
        // that runs of spaces would leave.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return "";
        // Everything after the command word, joined with single spaces; frames, press, release and
        // load read it as one value.
        string rest = string.Join(" ", w.Skip(1));
        try
        {
            switch (w[0])
            {
                case "frames":
                    Frames(Int(rest));
                    return "";
                case "press":
                case "release":
                    // Keys are tried before buttons. In both cases press sets the input to true
                    // and release sets it to false.
                    if (keys.Contains(rest))
                        Input.SetKey(Enum.Parse<KeyCode>(rest), w[0] == "press");
                    else if (!buttons.Contains(rest))
                        return "unknown button: " + rest + " (" + string.Join(", ", buttons.Concat(keys)) + ")";
                    else
                        Input.SetButton(rest, w[0] == "press");
                    return "";
                case "axis":
                    // The axis name is every word between the command and the last word. For
                    // example, "axis Mouse X 0.5" sets "Mouse X" to 0.5. With one word or none
                    // after the command, the name is empty and is reported as unknown.
                    string axis = string.Join(" ", w.Skip(1).Take(w.Length - 2));
                    if (!axes.Contains(axis))
                        return "unknown axis: " + axis + " (" + string.Join(", ", axes) + ")";
                    Input.SetAxis(axis, Float(w[w.Length - 1]));
                    return "";
                case "aim":
                    if (w.Length != 3)
                        return "usage: aim X Y";
                    // World coordinates. The screen position is set now if a camera exists, and
                    // again on every frame in Frames, since the camera moves.
                    aim = new Vector2(Float(w[1]), Float(w[2]));
                    mouseMoved = true;
                    if (Camera.main)
                        Input.mousePosition = Camera.main.WorldToScreenPoint(aim.Value);
                    return "";
                case "click":
                    return Click(w.Length > 1 ? w[1] : "", w.Length > 2 ? w[2] : null);
                case "load":
                    if (!Scenes.Contains(rest))
                        return "unknown scene: " + rest + " (" + string.Join(", ", Scenes) + ")";
                    SceneManager.LoadScene(rest);
                    // The area follows the scene opened, so the next area end leads on from it.
                    AreaController.Area area = AreaController.Main ? AreaController.Main.areas.Find(a => a.areaName == rest) : null;
                    if (area != null)
                        AreaController.Main.currentArea = area;
                    Frames(1);
                    return "";
                case "objects":
                    return Objects(rest);
                case "status":
                    return Status();
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return "unknown command: " + w[0] + " (frames, press, release, axis, aim, click, load, objects, status, quit)";
            }
        }
        catch (Exception e) when (e is FormatException || e is OverflowException)
        {
            return "bad value in: " + line.Trim();
        }
    }

    static int Int(string s)
    {
        // Uses invariant culture. A negative number is turned into a FormatException, so it is
        // reported the same way as text that is not a number.
        int n = int.Parse(s, CultureInfo.InvariantCulture);
        if (n < 0)
            throw new FormatException();
        return n;
    }

    static float Float(string s)
    {
        return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    static bool Bool(string s, bool current)
    {
        // With no value word the setting flips: "click vsync" turns an on toggle off.
        if (s == null)
            return !current;
        if (s == "on" || s == "1" || s == "true")
            return true;
        if (s == "off" || s == "0" || s == "false")
            return false;
        throw new FormatException();
    }

    // Works an options-menu control the way its UI callback would.
    static string Click(string control, string value)
    {
        // Works only while an OptionsGUI instance exists.
        OptionsGUI o = OptionsGUI.Main;
        if (!o)
            return "no options menu";
        switch (control)
        {
            case "vsync":
                o.vSyncToggle.isOn = Bool(value, o.vSyncToggle.isOn);
                o.changeVSync();
                break;
            case "fullscreen":
                o.fullScreenToggle.isOn = Bool(value, o.fullScreenToggle.isOn);
                o.changeFullscreen();
                break;
            case "resolution":
                // A missing value becomes "x", which fails to parse and is reported as a bad
                // value. Int rejects negatives, so only 0 up to Count-1 reaches the dropdown.
                int i = Int(value ?? "x");
                if (i >= o.availableResolutions.Count)
                    return "bad value: resolution 0.." + (o.availableResolutions.Count - 1);
                o.resolutionDropdown.value = i;
                o.resolutionDropdown.setResolution();
                break;
            case "sound":
                // Clamped to 0..1, so 1.5 becomes 1 and -2 becomes 0.
                o.soundSlider.value = Mathf.Clamp01(Float(value ?? "x"));
                o.changeSFXVolume();
                break;
            case "music":
                o.musicSlider.value = Mathf.Clamp01(Float(value ?? "x"));
                o.changeMusicVolume();
                break;
            case "close":
                o.closeOptions();
                break;
            case "quit":
                o.quit();
                // quit returns before the pop sound; every other control plays it after making its
                // change.
                return "";
            default:
                return "unknown control: " + control + " (vsync, fullscreen, resolution, sound, music, close, quit)";
        }
        o.popSound();
        return "";
    }

    static string V(Vector2 v)
    {
        // At most one decimal place: (3.14, -2) prints as (3.1, -2).
        return "(" + v.x.ToString("0.#", CultureInfo.InvariantCulture) + ", " + v.y.ToString("0.#", CultureInfo.InvariantCulture) + ")";
    }

    static string Objects(string filter)
    {
        // Every live object, inactive ones too.
        var seen = new HashSet<Transform>();
        var roots = new List<Transform>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
        {
            if (t.gameObject.transform != t)
                continue;
            Transform r = t;
            // Climbs to the top of the hierarchy. The set keeps each root once, however many of
            // its descendants were found.
            while (r.parent)
                r = r.parent;
            if (seen.Add(r))
                roots.Add(r);
        }
        var sb = new StringBuilder();
        void list(Transform t, int depth)
        {
            // With no filter, only roots are listed, with their child counts and no recursion.
            // With a filter, every root's whole tree is walked, and any object whose name contains
            // the filter, ignoring case, is printed.
            bool shown = filter == "" ? depth == 0 : t.name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
            // With what the screen would show: a turn, a Text's text, an Image's fill, a colour other than white.
            Color? color = t.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr ? sr.color : t.GetComponent<Image>() is Image im && im ? im.color : null;
            if (shown)
                sb.AppendLine(t.name + " " + V(t.position) + (t.gameObject.activeInHierarchy ? "" : " inactive")
                    + (filter == "" && t.childCount > 0 ? " +" + t.childCount + " children" : "")
                    + (t.eulerAngles != Vector3.zero ? " rotation (" + string.Join(", ", new[] { t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z }.Select(a => a.ToString("0.#", CultureInfo.InvariantCulture))) + ")" : "")
                    + (t.GetComponent<Text>() is Text text && text ? " text \"" + text.text + "\"" : "")
                    + (t.GetComponent<Image>() is Image image && image ? " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "")
                    + (color.HasValue && color != Color.white ? " color " + color : ""));
            if (filter != "")
                foreach (Transform c in t)
                    list(c, depth + 1);
        }
        // Roots are printed sorted by name.
        foreach (Transform r in roots.OrderBy(r => r.name))
            list(r, 0);
        // With nothing printed, the reply names the filter if one was given.
        return sb.Length == 0 ? "no objects" + (filter == "" ? "" : " named " + filter) : sb.ToString().TrimEnd();
    }

    public static string Status()
    {
        Crumb c = Crumb.Main;
        // Without a player, only the scene name is reported.
        if (!c)
            return "scene " + Scene + " (no player)";
        PlayerController pc = PlayerController.Main;
        var sb = new StringBuilder();
        sb.AppendLine("scene " + Scene + (AreaController.Main && AreaController.Main.currentArea != null ? " area " + AreaController.Main.currentArea.areaName : ""));
        sb.AppendLine("player " + V(c.transform.position) + " velocity " + V(c.rB.velocity) + " grounded " + c.grounded + " onWall " + c.onWall
            + (pc.disabled ? " disabled" : "") + (c.dead ? " dead" : ""));
        // Each range prints as min/max.
        sb.AppendLine("health " + c.stats.health.min + "/" + c.stats.health.max + " stamina " + c.stats.stamina.min + "/" + c.stats.stamina.max
            + " extraJumps " + c.extraJumps.min + "/" + c.extraJumps.max);
        sb.AppendLine("silver " + PlayerSilver.Main.amount + " (collected " + PlayerSilver.Main.totalCollected + ") loop " + LoopController.Main.loopCount
            + " falling " + LoopController.Main.falling);
        sb.AppendLine("abilities " + string.Join(", ", pc.abilities.Select(a => a ? a.abilityName : "empty")));
        // Only knowledge with a quantity above zero is listed.
        var owned = PlayerKnowledge.Main.knowledgeDict.Where(k => k.Value.quantity > 0).Select(k => k.Key + " " + k.Value.quantity);
        sb.AppendLine("knowledge " + (owned.Any() ? string.Join(", ", owned) : "none"));
        sb.Append("highscore " + HighScore.score + " time " + TimeController.DisplayTime(TimeController.Main.timeSinceStart));
        return sb.ToString();
    }
}

public static class Program
{
    public static void Main()
    {
        Game.Start();
        // When input is redirected, each non-blank line is echoed with "> ", so the output reads
        // as a transcript of commands and replies.
        bool echo = Console.IsInputRedirected;
        string line;
        // The loop ends on end of input or once a command has made the application quit.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0)
                Console.WriteLine("> " + line.Trim());
            string output = Game.Command(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        // End of input quits the way the game does, so SaveController saves.
        if (!Application.isQuitting)
            Application.Quit();
    }
}
