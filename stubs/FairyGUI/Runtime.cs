// Stand-in for FairyGUI: packages, events, timers, and the stage the engine's frame loop ticks.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void TimerCallback(object param);

    public class EventContext { public object data; }

    public class EventListener
    {
        readonly List<System.Delegate> callbacks = new List<System.Delegate>();

        /// <summary>A callback already there is kept once.</summary>
        public void Add(EventCallback0 callback) { if (!callbacks.Contains(callback)) callbacks.Add(callback); }
        public void Add(EventCallback1 callback) { if (!callbacks.Contains(callback)) callbacks.Add(callback); }

        public void Call(object data = null)
        {
            var context = new EventContext { data = data };
            foreach (var c in callbacks.ToArray())
                if (c is EventCallback0 c0) c0(); else ((EventCallback1)c)(context);
        }
    }

    public class Timers
    {
        class Item { public float interval, due; public int repeat; public TimerCallback callback; }
        readonly List<Item> items = new List<Item>();

        public static Timers inst => Stage.Get().timers;

        /// <summary>repeat 0 runs until removed; adding a callback already there starts it again.</summary>
        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Remove(callback);
            items.Add(new Item { interval = interval, repeat = repeat, callback = callback, due = Time.time + interval });
        }

        public void Remove(TimerCallback callback) => items.RemoveAll(i => i.callback == callback);

        internal void Tick()
        {
            foreach (var i in items.ToArray())
            {
                if (Time.time < i.due || !items.Contains(i)) continue;
                if (i.repeat == 1) items.Remove(i);
                else { i.repeat = System.Math.Max(0, i.repeat - 1); i.due += i.interval; }
                i.callback(null);
            }
        }
    }

    /// <summary>Kept across scene loads; its Update runs the timers and the movie clips.</summary>
    class Stage : MonoBehaviour
    {
        static Stage current;
        internal readonly GRoot root = new GRoot();
        internal readonly Timers timers = new Timers();

        internal static Stage Get()
        {
            if (!current)
            {
                var go = new GameObject("Stage");
                Object.DontDestroyOnLoad(go);
                current = go.AddComponent<Stage>();
            }
            return current;
        }

        void Update()
        {
            timers.Tick();
            root.Tick(Time.deltaTime);
        }
    }

    public class UIPackage
    {
        static readonly Dictionary<string, XElement> packages = new Dictionary<string, XElement>();

        /// <summary>The string table SetStringsSource was last given.</summary>
        public static Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>Reads a package description from Resources: one element per object, named as the code names them.</summary>
        public static void AddPackage(string descFilePath)
        {
            // Reads an XML text asset, where FairyGUI loads the package's binary description.
            var root = XElement.Parse(Resources.Load(descFilePath).ToString());
            packages[(string)root.Attribute("name")] = root;
        }

        static XElement Item(string pkgName, string resName) =>
            packages.TryGetValue(pkgName, out var p) ? p.Elements().FirstOrDefault(e => (string)e.Attribute("name") == resName) : null;

        public static string GetItemURL(string pkgName, string resName) => Item(pkgName, resName) == null ? null : "ui://" + pkgName + "/" + resName;

        internal static int ClipFrames(string url)
        {
            var parts = url?.StartsWith("ui://") == true ? url.Substring(5).Split('/', 2) : null;
            var item = parts?.Length == 2 ? Item(parts[0], parts[1]) : null;
            return item?.Name == "clip" ? (int)item.Attribute("frames") : 0;
        }

        public delegate void CreateObjectCallback(GObject result);

        /// <summary>Builds the component and calls back on a later frame.</summary>
        public static void CreateObjectAsync(string pkgName, string resName, CreateObjectCallback callback) =>
            Timers.inst.Add(0, 1, _ => callback(Build(pkgName, Item(pkgName, resName))));

        static GObject Build(string pkg, XElement e)
        {
            GObject o = e.Name.LocalName switch
            {
                "component" => new GComponent(),
                "list" => new GList(),
                "loader" => new GLoader(),
                "image" => new GImage(),
                "progress" => new GProgressBar(),
                _ => new GObject(),
            };
            o.name = (string)e.Attribute("name");
            o.visible = (string)e.Attribute("visible") != "false";
            o.height = (float?)e.Attribute("height") ?? 0;
            if (o is GComponent c)
            {
                foreach (var x in e.Elements())
                {
                    if (x.Name == "controller") c.controllers.Add(new Controller((string)x.Attribute("name"), (int)x.Attribute("pages")));
                    else if (x.Name == "transition") c.transitions.Add(new Transition { name = (string)x.Attribute("name"), duration = (float)x.Attribute("duration") });
                    else c.AddChild(Build(pkg, x));
                }
                for (int i = 0; i < ((int?)e.Attribute("count") ?? 0); i++) c.AddChild(Build(pkg, Item(pkg, (string)e.Attribute("item"))));
            }
            return o;
        }

        /// <summary>
        /// Only stores the table, where FairyGUI also makes objects created afterwards use the
        /// translated texts.
        /// </summary>
        public static void SetStringsSource(XML source) =>
            strings = source.root.Elements("string").ToDictionary(s => (string)s.Attribute("name"), s => s.Value);
    }
}

namespace FairyGUI.Utils
{
    public class XML
    {
        internal readonly XElement root;
        public XML(string text) { root = XElement.Parse(text); }
    }
}
