// Stand-in for FairyGUI: the display objects the hub's view is made of. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name;
        public object data;
        public bool visible = true;
        public float y, width, height;
        public GComponent parent { get; internal set; }
        public readonly EventListener onClick = new EventListener();

        public GComponent asCom => this as GComponent;
        public GList asList => this as GList;
        public GLoader asLoader => this as GLoader;
        public GImage asImage => this as GImage;
        public GProgressBar asProgress => this as GProgressBar;

        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }

        /// <summary>
        /// Only detaches the object from its parent, where FairyGUI's Dispose also destroys the
        /// object's display object.
        /// </summary>
        public void Dispose() => parent?.RemoveChild(this);
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren => children.Count;
        public GObject GetChild(string name) => children.Find(c => c.name == name);
        public GObject GetChildAt(int index) => children[index];
        public Controller GetController(string name) => controllers.Find(c => c.name == name);
        public Transition GetTransition(string name) => transitions.Find(t => t.name == name);
        public IReadOnlyList<Controller> Controllers => controllers;

        public void AddChild(GObject child)
        {
            children.Add(child);
            child.parent = this;
        }

        public void RemoveChild(GObject child)
        {
            children.Remove(child);
            child.parent = null;
        }

        internal void Tick(float dt)
        {
            foreach (var c in children.ToArray())
            {
                (c as GLoader)?.movieClip?.Advance(dt);
                (c as GComponent)?.Tick(dt);
            }
        }
    }

    public class GList : GComponent
    {
        /// <summary>Called with context.data = the tapped item.</summary>
        public readonly EventListener onClickItem = new EventListener();
        public bool foldInvisibleItems;
    }

    public class GLoader : GObject
    {
        string _url;
        public MovieClip movieClip { get; private set; }

        /// <summary>A url naming a movie-clip item of a package brings that clip.</summary>
        public string url
        {
            get => _url;
            // Only clip items get content, and any other url leaves the loader empty, where
            // FairyGUI's GLoader loads the image or component that the url names.
            set
            {
                _url = value;
                int frames = UIPackage.ClipFrames(value);
                movieClip = frames > 0 ? new MovieClip(frames) : null;
            }
        }
    }

    public class GImage : GObject { public float fillAmount = 1; }

    public class GProgressBar : GObject { public double value; }

    public class Controller
    {
        public readonly string name;
        public readonly int pageCount;
        int _selectedIndex;

        internal Controller(string name, int pageCount) { this.name = name; this.pageCount = pageCount; }

        public int selectedIndex
        {
            get => _selectedIndex;
            set => _selectedIndex = value >= 0 && value < pageCount ? value : throw new Exception("Invalid selected index " + value + " of controller " + name);
        }
    }

    public delegate void PlayCompleteCallback();

    public class Transition
    {
        internal string name;
        internal float duration;

        /// <summary>
        /// Only waits duration seconds on the timers and then calls back, where FairyGUI's
        /// Transition animates its items' properties over that time.
        /// </summary>
        public void Play(PlayCompleteCallback onComplete) => Timers.inst.Add(duration, 1, _ => onComplete?.Invoke());
    }

    /// <summary>Advances a frame every 0.05 s while playing; a play of times > 0 ends at endAt and raises onPlayEnd.</summary>
    public class MovieClip
    {
        public readonly EventListener onPlayEnd = new EventListener();
        public bool playing = true;
        public int frame { get; private set; }
        readonly int frames;
        int start, end, times, endAt;
        bool ended;
        float elapsed;

        internal MovieClip(int frames)
        {
            this.frames = frames;
            end = frames - 1;
        }

        public void SetPlaySettings(int start, int end, int times, int endAt)
        {
            this.start = frame = start;
            this.end = end < 0 || end >= frames ? frames - 1 : end;
            this.times = times;
            this.endAt = endAt;
            ended = false;
        }

        internal void Advance(float dt)
        {
            if (!playing || ended) return;
            // Every frame lasts a fixed 0.05 s here, where FairyGUI takes each frame's interval
            // from the package.
            for (elapsed += dt; elapsed >= 0.05f && !ended; elapsed -= 0.05f)
            {
                if (frame < end) frame++;
                else if (times == 0 || --times > 0) frame = start;
                else
                {
                    frame = endAt;
                    ended = true;
                    onPlayEnd.Call();
                }
            }
        }
    }

    public class GRoot : GComponent
    {
        public static GRoot inst => Stage.Get().root;

        internal GRoot()
        {
            width = Screen.width;
            height = Screen.height;
        }

        /// <summary>The logical size: the screen scaled to the design size by the match mode.</summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sx = (float)Screen.width / designResolutionX, sy = (float)Screen.height / designResolutionY;
            float scale = screenMatchMode == UIContentScaler.ScreenMatchMode.MatchWidth ? sx : Math.Min(sx, sy);
            width = Screen.width / scale;
            height = Screen.height / scale;
        }
    }

    public class UIContentScaler
    {
        public enum ScreenMatchMode { MatchWidthOrHeight, MatchWidth }
    }
}
