// The host's part: it starts the engine stand-in on the game's build list and plays the player's
// taps and speech, one typed command a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each simulated frame advances 0.1 seconds, so "wait 2" runs 20 frames.
    /// </summary>
    public const float FrameTime = 0.1f;

    /// <summary>
    /// 21 named scenes, then 15 ET1 set scenes and 9 ET2 set scenes, 45 in all, with "Loading bar"
    /// at index 0. n = 7 gives "ET1 Medium - Set 7" and n = 4 gives "ET2 Set 4 - Medium", the forms
    /// Scenes.Exercises parses.
    /// </summary>
    public static readonly string[] BuildList = new[]
    {
        "Loading bar", "Start Menu", "New Player", "Game Menu - Speech Selection", "Speech Exercise Type 1",
        "Achievements", "Avatar Profile", "Sequencing Exercise", "Conversation Exercise", "Story Exercise",
        "ET1 Easy Set Selection", "ET1 Medium Set Selection", "ET1 Intermediate Set Selection",
        "ET2 Easy Sets", "ET2 Medium Set Selection", "ET2 Intermediate Set Selection",
        "Polite Greetings", "Medium Exercise Set", "Intermediate Exercise Set",
        "ET3 Hey diddle diddle", "ET3 Candyland"
    }.Concat(Enumerable.Range(1, 15).Select(n => "ET1 " + Scenes.Levels[(n - 1) / 5] + " - Set " + n))
     .Concat(Enumerable.Range(1, 9).Select(n => "ET2 Set " + n + " - " + Scenes.Levels[(n - 1) / 3]))
     .ToArray();

    /// <summary>
    /// True from Boot until a quit command or the game quitting. Both Main's loop and the wait loop
    /// stop once it turns false.
    /// </summary>
    public static bool Running { get; private set; }

    // Loads build index 0, or the named scene as the editor plays an open scene, and runs its
    // first frame.
    public static void Boot(string scene = null)
    {
        // Boot gets the build list, Scenes.Build to make scenes, and the assembly that holds the
        // game's loading type.
        EngineLoop.Boot(BuildList, Scenes.Build, typeof(loading).Assembly, scene ?? BuildList[0]);
        Running = true;
        EngineLoop.Frame(FrameTime);
    }

    /// <summary>
    /// Runs one command and returns a message to print, or null when there is nothing to say.
    /// </summary>
    public static string Run(string command)
    {
        // Only the first space splits, so "tap Canvas/Start Game" keeps "Canvas/Start Game" whole
        // as the path.
        string[] words = command.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "show":
                return Show();
            case "tap":
                var button = Find<Button>(rest);
                if (button == null)
                    return "no active button " + rest;
                // A button that is not interactable is found but not clicked; a frame runs either
                // way.
                if (button.interactable)
                    Guard(button.onClick.Invoke);
                EngineLoop.Frame(FrameTime);
                break;
            case "say":
                // "say" only fills the heard-text label of the first RecordingCanvas found. It
                // runs no frame and calls nothing.
                var recogniser = UnityEngine.Object.FindObjectOfType<RecordingCanvas>();
                if (recogniser == null)
                    return "nothing listens in this scene";
                recogniser.VoiceRecordedResult.text = rest;
                break;
            case "type":
                // The path is the first word only, so in "type Canvas/Name Ann Lee" the text is
                // "Ann Lee". A path containing a space cannot be typed into.
                string[] field = rest.Split(' ', 2);
                var input = Find<InputField>(field[0]);
                if (input == null)
                    return "no active input field " + field[0];
                // The text is set directly, and no frame runs.
                input.text = field.Length > 1 ? field[1] : "";
                break;
            case "wait":
                // Seconds become whole frames by rounding, so "wait 1.5" runs 15 frames and "wait
                // 0.04" runs none. The invariant culture reads "1.5" the same on every locale, and
                // a quit during the wait stops it early.
                for (int i = (int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / FrameTime); i > 0 && Running; i--)
                    EngineLoop.Frame(FrameTime);
                break;
            case "quit":
                Running = false;
                break;
            // An empty line does nothing but still reaches the quit check below.
            case "":
                break;
            default:
                return "commands: show, tap PATH, say WORDS, type PATH TEXT, wait SECONDS, quit";
        }
        // A quit made by the game itself ends the session after this command.
        if (Application.hasQuit)
            Running = false;
        return null;
    }

    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    // What the player sees: active objects that are not scaled to nothing, under parents alike.
    static bool Shown(GameObject gameObject)
    {
        // Only the x scale is checked, so an object with zero y scale still counts as shown.
        return gameObject.activeSelf && gameObject.transform.localScale.x != 0;
    }

    static bool Visible(GameObject gameObject)
    {
        // Walks from the object up to its root; one hidden ancestor hides it.
        for (var t = gameObject.transform; t != null; t = t.parent)
            if (!Shown(t.gameObject))
                return false;
        return true;
    }

    static string PathOf(GameObject gameObject)
    {
        var parent = gameObject.transform.parent;
        // Names are joined from the root down, for example Canvas/Outfit Table/Save.
        return parent == null ? gameObject.name : PathOf(parent.gameObject) + "/" + gameObject.name;
    }

    // PATH is names from an ancestor down; a part may also be the text that the object or a child
    // of it shows, or the sprite that its Image shows.
    static T Find<T>(string path)
    {
        string[] parts = path.Split('/');
        // The first object in EngineLoop.Objects order that has a T, is visible and matches wins;
        // later duplicates are never reached.
        var found = EngineLoop.Objects.FirstOrDefault(o => o.GetComponent<T>() != null && Visible(o) && Matches(o, parts, parts.Length - 1));
        return found == null ? default : found.GetComponent<T>();
    }

    static bool Matches(GameObject gameObject, string[] parts, int last)
    {
        // The last part must name the object itself.
        if (!Names(gameObject, parts[last]))
            return false;
        // Each earlier part must name some ancestor, in order but not necessarily the direct
        // parent, so "Canvas/Save" matches Canvas/Outfit Table/Save.
        for (var t = gameObject.transform.parent; last > 0 && t != null; t = t.parent)
            if (Matches(t.gameObject, parts, last - 1))
                return true;
        // True only when every part has been used; running out of ancestors with parts left fails.
        return last == 0;
    }

    static bool Names(GameObject gameObject, string part)
    {
        // The ?. chain gives null when there is no Image or no sprite, and null never equals a
        // part.
        if (gameObject.name == part || gameObject.GetComponent<Image>()?.sprite?.name == part)
            return true;
        var shown = new List<GameObject> { gameObject };
        for (int i = 0; i < gameObject.transform.childCount; i++)
            shown.Add(gameObject.transform.GetChild(i).gameObject);
        // Text is checked on the object and its direct children only, so a button whose child
        // label reads OK is found as OK.
        return shown.Any(o => o.GetComponent<Text>()?.text == part);
    }

    static string Show()
    {
        // The first line is the active scene's name, followed by each root object's tree in the
        // order of EngineLoop.Objects.
        var output = new StringBuilder("Scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (var root in EngineLoop.Objects.Where(o => o.transform.parent == null))
            Describe(root, output);
        return output.ToString().TrimEnd();
    }

    // Each visible object that shows something, in the order of the hierarchy.
    static void Describe(GameObject o, StringBuilder output)
    {
        // A hidden object returns before reaching its children, so the whole hidden subtree is
        // left out.
        if (!Shown(o))
            return;
        var shows = new List<string>();
        var text = o.GetComponent<Text>();
        if (text != null && text.text != "")
            shows.Add("\"" + text.text + "\"" + Tint(text.color));
        var image = o.GetComponent<Image>();
        // An image is listed only if it has a sprite, is partly filled or is tinted; a plain
        // white, full image with no sprite adds nothing.
        if (image != null && (image.sprite != null || image.fillAmount < 1 || Tint(image.color) != ""))
            shows.Add("image " + image.sprite?.name + Tint(image.color) + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : ""));
        var button = o.GetComponent<Button>();
        if (button != null)
            shows.Add(button.interactable ? "button" : "button (not interactable)");
        var input = o.GetComponent<InputField>();
        if (input != null)
            shows.Add("input \"" + input.text + "\"");
        var camera = o.GetComponent<Camera>();
        if (camera != null)
            shows.Add("camera " + camera.rect);
        var audio = o.GetComponent<AudioSource>();
        if (audio?.clip != null)
            shows.Add("audio " + audio.clip.name + (audio.isPlaying ? " playing" : ""));
        // An object that shows nothing gets no line of its own, but its children are still
        // described.
        if (shows.Count > 0)
            output.Append(PathOf(o) + ": " + string.Join("; ", shows) + "\n");
        for (int i = 0; i < o.transform.childCount; i++)
            Describe(o.transform.GetChild(i).gameObject, output);
    }

    static string Tint(Color color)
    {
        // The comparison with white is exact, so any difference, alpha included, prints the
        // colour.
        return color.Equals(Color.white) ? "" : " " + color;
    }

    // dotnet run --project example [-- "Scene name"] [--screen WxH]
    static void Main(string[] args)
    {
        string scene = null;
        for (int i = 0; i < args.Length; i++)
        {
            // --screen must be followed by WxH, such as 800x600; given as the last argument, it
            // indexes past the end.
            if (args[i] == "--screen")
            {
                string[] size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else
            {
                // Any other argument is the scene to boot, and with several, the last one wins.
                scene = args[i];
            }
        }
        Boot(scene);
        string line;
        // Reads commands until a quit, the game quitting, or the end of input.
        while (Running && (line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output != null)
                Console.WriteLine(output);
        }
    }
}
