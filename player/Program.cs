// Plays Unity's part for the hub: builds the hub scene from the settings, runs frames, and takes
// typed commands (click PATH, send OBJECT METHOD [ARG], wait SECONDS, show, home).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start must run first, because Get and Home read the settings it stores; later commands act on
/// the views that Home builds under GRoot.
/// </summary>
public static class Hub
{
    static Dictionary<string, string> settings;

    public static void Main(string[] args)
    {
        // With no argument the settings come from player/hub.txt, taken relative to the working
        // directory.
        string file = Path.GetFullPath(args.Length > 0 ? args[0] : "player/hub.txt");
        // Keeps lines that hold '=' and don't start with '#', split at the first '=', so a=b=c
        // gives key a and value b=c; a repeated key makes ToDictionary throw before anything
        // starts.
        var lines = File.ReadAllLines(file).Where(l => l.Contains('=') && !l.StartsWith("#")).Select(l => l.Split('=', 2));
        // The root is two folders above the settings file: for /x/player/hub.txt it is /x, and
        // Start puts src and .persist under it.
        Start(lines.ToDictionary(p => p[0].Trim(), p => p[1].Trim()), Path.GetDirectoryName(Path.GetDirectoryName(file)), null);
        string line;
        // Reads commands until input ends; a failing command prints its exception type and
        // message, and the loop goes on.
        while ((line = Console.ReadLine()) != null)
        {
            try { Command(line.Trim()); }
            catch (Exception e) { Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message); }
        }
        Engine.Quit();
    }

    /// <summary>Sets the platform, the paths and the activity's answers, then loads the hub scene.</summary>
    public static void Start(Dictionary<string, string> values, string root, string persistent)
    {
        settings = values;
        // Enum.Parse throws on a name that isn't a RuntimePlatform member.
        Application.platform = Enum.Parse<RuntimePlatform>(Get("platform", "Android"));
        // screen is WIDTHxHEIGHT: 1080x1920 gives width 1080 and height 1920; a value without x
        // fails on size[1].
        var size = Get("screen", "720x1280").Split('x');
        Screen.width = int.Parse(size[0]);
        Screen.height = int.Parse(size[1]);
        Application.dataPath = Path.Combine(root, "src");
        Application.streamingAssetsPath = Path.Combine(root, "src", "StreamingAssets");
        Application.persistentDataPath = persistent ?? Path.Combine(root, ".persist");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Each setting, platform and screen included, also becomes an answer under its own key.
        foreach (var pair in values) AndroidJavaObject.Answers[pair.Key] = pair.Value;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // .NET allows one resolver per assembly, so a second Start with this platform throws
            // InvalidOperationException; names other than __Internal return IntPtr.Zero and fall
            // back to the normal lookup.
            NativeLibrary.SetDllImportResolver(typeof(IOSManager).Assembly, (name, assembly, path) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libios.so")) : IntPtr.Zero);
        }
        Home();
    }

    static string Get(string key, string fallback) => settings.TryGetValue(key, out var v) ? v : fallback;

    /// <summary>Loads the hub scene, as the app's start or a game that returns to it does.</summary>
    public static void Home()
    {
        // Frames are pumped until the async load is done, so the objects below are made only after
        // the load has finished.
        var load = SceneManager.LoadSceneAsync("Main");
        while (!load.isDone) Engine.RunFrame();
        new GameObject("ADManager").AddComponent<ADManager>();
        var main = new GameObject("Main");
        // Main stays inactive while CopyFile's flags are set, as in Unity, where components on an
        // inactive object don't Awake until it is activated.
        main.SetActive(false);
        var copy = main.AddComponent<CopyFile>();
        // local is a comma-separated list of CopyFile field names: local=a, b sets a and b to
        // true; an unknown name makes GetField return null and SetValue throw.
        foreach (var pack in Get("local", "").Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            typeof(CopyFile).GetField(pack.Trim()).SetValue(copy, true);
        }
        main.AddComponent<MainSceneUI>();
        main.SetActive(true);
        // bool.Parse accepts only true or false, in any case; anything else throws
        // FormatException.
        new GameObject("SetLanguage").AddComponent<SetLanguage>().Language = bool.Parse(Get("language", "false"));
        new GameObject("Music").AddComponent<AudioSource>();
        Engine.RunFrame();
    }

    /// <summary>Runs frames for that many seconds of real time.</summary>
    public static void Wait(double seconds)
    {
        // The do-while runs at least one frame, even for zero or negative seconds; the 16 ms sleep
        // keeps it near 60 frames a second at most.
        var end = DateTime.Now.AddSeconds(seconds);
        do
        {
            Engine.RunFrame();
            Thread.Sleep(16);
        } while (DateTime.Now < end);
    }

    /// <summary>The home view's child by path: names, or numbers for a child's index (n40/2, n44/0).</summary>
    public static GObject Find(string path)
    {
        // The search starts at GRoot's last child, which is the view added most recently.
        GObject o = GRoot.inst.numChildren > 0 ? GRoot.inst.GetChildAt(GRoot.inst.numChildren - 1) : null;
        foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            // A numeric part is always an index, so a child named 2 is reached only by position;
            // an index out of range, a missing name or a part under a non-component gives null for
            // the rest of the path.
            o = o?.asCom == null ? null : int.TryParse(part, out int i) ? (i < o.asCom.numChildren ? o.asCom.GetChildAt(i) : null) : o.asCom.GetChild(part);
        }
        return o;
    }

    /// <summary>A tap: a list's item through the list's onClickItem, anything else through its onClick.</summary>
    public static void Click(string path)
    {
        var o = Find(path);
        // A hidden or missing target is only reported; a list item raises the list's onClickItem
        // with the item as data, and any other object raises onClick with no data.
        if (o == null || !o.visible) Console.WriteLine(o == null ? "no " + path : path + " is not visible");
        else if (o.parent is GList list) list.onClickItem.Call(o);
        else o.onClick.Call();
    }

    public static void Command(string line)
    {
        // Splitting into at most four words lets send keep spaces in its argument: send Main Play
        // a b calls Play with a b.
        var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            // A command that lacks its arguments fails its when clause and falls through to the
            // usage line in default.
            case "click" when words.Length > 1:
                Click(words[1]);
                break;
            case "send" when words.Length > 2:
                var target = GameObject.Find(words[1]);
                // The if uses Unity's object test, so a missing object prints the message; without
                // ARG the method gets null.
                if (target) target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                else Console.WriteLine("SendMessage: object " + words[1] + " not found");
                break;
            case "wait" when words.Length > 1:
                // The invariant culture makes 0.5 parse the same way under any locale.
                Wait(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                for (int i = 0; i < GRoot.inst.numChildren; i++) Show(GRoot.inst.GetChildAt(i), "");
                break;
            case "home":
                Home();
                break;
            // An empty line returns without a frame; every other command that doesn't throw is
            // followed by one frame.
            case null:
                return;
            default:
                Console.WriteLine("commands: click PATH | send OBJECT METHOD [ARG] | wait SECONDS | show | home");
                break;
        }
        Engine.RunFrame();
    }

    /// <summary>
    /// Prints the tree depth-first, indenting two more spaces per level; a component's controllers
    /// print as name=selected/pages, such as c1=0/2.
    /// </summary>
    static void Show(GObject o, string indent)
    {
        string text = indent + o.name + (o.visible ? "" : " (hidden)");
        if (o.data != null) text += " data=" + o.data;
        if (o.asCom != null) text += string.Concat(o.asCom.Controllers.Select(c => " " + c.name + "=" + c.selectedIndex + "/" + c.pageCount));
        if (o.asLoader?.url != null) text += " url=" + o.asLoader.url;
        if (o.asLoader?.movieClip is MovieClip clip) text += " clip frame " + clip.frame + (clip.playing ? " playing" : " paused");
        if (o.asProgress != null) text += " value=" + o.asProgress.value;
        if (o.asImage != null) text += " fill=" + o.asImage.fillAmount;
        Console.WriteLine(text);
        for (int i = 0; i < (o.asCom?.numChildren ?? 0); i++) Show(o.asCom.GetChildAt(i), indent + "  ");
    }
}
