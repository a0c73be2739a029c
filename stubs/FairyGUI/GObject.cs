// Stand-in for the FairyGUI UI framework: the display tree of GObjects, click events, relations,
// lists, graphs with native images, transitions, GRoot, UIPanel and Timers. Only the members that
// the app's scripts call; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Parents and children are linked by GComponent.AddChild, and targets and dependents by
    /// AddRelation. SetSize passes size changes on to dependents, Dispose works down through
    /// children and releases relations, and Timers runs its entries from the Update of a hidden
    /// MonoBehaviour.
    /// </summary>
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void ListItemRenderer(int index, GObject item);
    public delegate void TimerCallback(object param);

    public enum RelationType { Center_Center, Size }

    public class EventContext
    {
        public object sender;
        public object data;
    }

    /// <summary>Callbacks run in the order added; an exception is logged and ends only that callback.</summary>
    public class EventListener
    {
        readonly object owner;
        readonly List<Delegate> callbacks = new List<Delegate>();
        public EventListener(object owner) { this.owner = owner; }

        public void Add(EventCallback0 callback) => callbacks.Add(callback);
        public void Add(EventCallback1 callback) => callbacks.Add(callback);
        public void Set(EventCallback0 callback) { callbacks.Clear(); callbacks.Add(callback); }
        public void Set(EventCallback1 callback) { callbacks.Clear(); callbacks.Add(callback); }

        public void Call(object data = null)
        {
            var context = new EventContext { sender = owner, data = data };
            foreach (var cb in callbacks.ToList())
            {
                try
                {
                    if (cb is EventCallback0 c0) c0(); else ((EventCallback1)cb)(context);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class GObject
    {
        public string name = "";
        public GComponent parent { get; internal set; }
        public float x, y;
        float _width, _height;
        public bool visible = true;
        public bool isDisposed { get; private set; }
        public readonly EventListener onClick;
        readonly List<(GObject target, RelationType type)> relations = new List<(GObject, RelationType)>();
        readonly List<GObject> dependents = new List<GObject>();

        public GObject() { onClick = new EventListener(this); }

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }

        public void SetXY(float xv, float yv) { x = xv; y = yv; }

        public void SetSize(float w, float h)
        {
            float dw = w - _width, dh = h - _height;
            _width = w; _height = h;
            foreach (var d in dependents.ToList()) d.OnTargetResized(this, dw, dh);
        }

        /// <summary>Size follows the target's change of size; Center_Center keeps the centres together.</summary>
        public void AddRelation(GObject target, RelationType type)
        {
            relations.Add((target, type));
            target.dependents.Add(this);
        }

        void OnTargetResized(GObject target, float dw, float dh)
        {
            if (isDisposed) return;
            foreach (var r in relations.Where(r => r.target == target).ToList())
            {
                if (r.type == RelationType.Size) SetSize(_width + dw, _height + dh);
                else if (r.type == RelationType.Center_Center) SetXY(x + dw / 2, y + dh / 2);
            }
        }

        public GComponent asCom => this as GComponent;
        public GTextField asTextField => this as GTextField;
        public GGraph asGraph => this as GGraph;

        public void RemoveFromParent() => parent?.RemoveChild(this);

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            RemoveFromParent();
            foreach (var r in relations) r.target.dependents.Remove(this);
        }

        /// <summary>Visible and live here and in every parent up to GRoot.</summary>
        public bool onStage => !isDisposed && visible && (this is GRoot || (parent != null && parent.onStage));
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> children = new List<GObject>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren => children.Count;
        public GObject GetChildAt(int index) => children[index];
        public GObject GetChild(string childName) => children.FirstOrDefault(c => c.name == childName);
        public Transition GetTransition(string transName) => transitions.FirstOrDefault(t => t.name == transName);

        public GObject AddChild(GObject child)
        {
            child.parent?.RemoveChild(child);
            children.Add(child);
            child.parent = this;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (children.Remove(child)) child.parent = null;
            return child;
        }

        /// <summary>Called by UIPackage.CreateObject once the children of the package item are built.</summary>
        public virtual void ConstructFromXML(FairyGUI.Utils.XML xml) { }

        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (var child in children.ToList()) child.Dispose();
            base.Dispose();
        }
    }

    public class GButton : GComponent { }

    public class GTextField : GObject
    {
        public string text = "";
    }

    public class GProgressBar : GComponent
    {
        public double max = 100;
        public double value;
    }

    public class GSlider : GComponent
    {
        public double max = 100;
        public double value;
    }

    public class GGraph : GObject
    {
        public DisplayObject nativeObject { get; private set; }
        public void SetNativeObject(DisplayObject obj) => nativeObject = obj;
    }

    /// <summary>Records its plays; nothing moves.</summary>
    public class Transition
    {
        public string name;
        public int playCount;
        public void Play() => playCount++;
    }

    public class GList : GComponent
    {
        public string defaultItem;
        public ListItemRenderer itemRenderer;
        public bool isVirtual { get; private set; }
        public int scrollIndex { get; private set; }
        int _numItems;

        public void SetVirtual() => isVirtual = true;

        /// <summary>Makes that many items of defaultItem and hands each to itemRenderer.</summary>
        public int numItems
        {
            get => _numItems;
            set
            {
                // In this stub every set disposes all children and builds new ones, and isVirtual
                // is ignored, so a virtual list gets every item; FairyGUI reuses pooled items, and
                // its virtual lists create only the items in view.
                _numItems = value;
                foreach (var child in children.ToList()) child.Dispose();
                for (int i = 0; i < value; i++)
                {
                    var item = UIPackage.CreateObjectFromURL(defaultItem);
                    AddChild(item);
                    itemRenderer?.Invoke(i, item);
                }
            }
        }

        /// <summary>
        /// In this stub ani is ignored and only scrollIndex changes; FairyGUI actually scrolls the
        /// list and can animate the scroll.
        /// </summary>
        public void ScrollToView(int index, bool ani = false) => scrollIndex = Math.Clamp(index, 0, Math.Max(0, children.Count - 1));
    }

    public class DisplayObject { }

    public class NTexture
    {
        public readonly Texture nativeTexture;
        public NTexture(Texture texture) { nativeTexture = texture; }
    }

    public class Image : DisplayObject
    {
        public NTexture texture;
        public float width, height;
        public void SetSize(float w, float h) { width = w; height = h; }
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;
        public static GRoot inst => _inst ?? (_inst = Create());
        public float soundVolume = 1;

        static GRoot Create()
        {
            var root = new GRoot { name = "GRoot" };
            root.SetSize(Screen.width, Screen.height);
            return root;
        }

        /// <summary>A fresh stage, for a new start of the player.</summary>
        public static void Reset() => _inst = null;
    }

    /// <summary>Its ui is shown on GRoot.</summary>
    public class UIPanel : MonoBehaviour
    {
        public string packageName;
        public string componentName;
        public GComponent ui { get; private set; }

        public void CreateUI()
        {
            ui?.Dispose();
            ui = UIPackage.CreateObject(packageName, componentName).asCom;
            GRoot.inst.AddChild(ui);
        }
    }

    /// <summary>Timed callbacks and coroutines on a hidden scene object, as FairyGUI runs them.</summary>
    public class Timers
    {
        static Timers _inst;
        public static Timers inst => _inst != null && _inst.engine ? _inst : (_inst = new Timers());
        readonly TimersEngine engine;
        readonly List<Entry> entries = new List<Entry>();

        class Entry { public TimerCallback callback; public float interval; public int repeat; public double next; public object param; }

        Timers()
        {
            var go = new GameObject("[FairyGUI.Timers]");
            engine = go.AddComponent<TimersEngine>();
            engine.timers = this;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => engine.StartCoroutine(routine);

        /// <summary>Calls back every interval seconds, repeat times (0: until removed).</summary>
        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam = null)
        {
            Remove(callback);
            entries.Add(new Entry { callback = callback, interval = interval, repeat = repeat, next = Time.time + interval, param = callbackParam });
        }

        public void AddUpdate(TimerCallback callback) => Add(0, 0, callback);
        public void Remove(TimerCallback callback) => entries.RemoveAll(e => e.callback == callback);

        internal void Update()
        {
            foreach (var e in entries.ToList())
            {
                if (!entries.Contains(e) || Time.time < e.next - 1e-6) continue;
                e.next += e.interval;
                if (e.repeat > 0 && --e.repeat == 0) entries.Remove(e);
                try { e.callback(e.param); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }
    }

    class TimersEngine : MonoBehaviour
    {
        internal Timers timers;
        void Update() => timers.Update();
    }
}
