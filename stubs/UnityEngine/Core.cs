// Stand-in for Unity's scene objects (UnityEngine): objects, GameObjects, components with the
// MonoBehaviour lifecycle, and transforms whose parenting keeps the world pose. Only what the app's
// scripts and the other stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>
        /// Destruction happens at once here; Unity destroys the object after the current Update
        /// loop, so the object stays usable until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && c)
            {
                if (c is MonoBehaviour mb) mb.Deactivate(true);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (obj != null) obj.destroyed = true;
        }

        /// <summary>
        /// Only GameObjects can be copied in this stub; Unity's Instantiate also copies components
        /// and other objects such as materials.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return go.Clone(null) as T;
            throw new NotSupportedException("Instantiate of " + original?.GetType().Name);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool _activeSelf = true;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, false) { foreach (var t in types) AddComponent(t); }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(new Transform { gameObject = this });
            if (!asset) Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !isAsset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool before = live;
            _activeSelf = value;
            if (live != before) Propagate(live);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable on every behaviour whose activity changed.</summary>
        internal void Propagate(bool active)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (active) mb.Activate(); else mb.Deactivate(false);
            }
            foreach (var child in transform.children.ToList())
                if (child.gameObject._activeSelf) child.gameObject.Propagate(active);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour mb && live) mb.Activate();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Walk(includeInactive)) yield return g;
        }

        internal static IEnumerable<GameObject> All() => Engine.roots.ToList().SelectMany(r => r.Walk(true));

        /// <summary>The first active scene object of that name.</summary>
        public static GameObject Find(string name) => All().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (var g in Walk(true).Reverse().ToList())
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Deactivate(true);
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
            Engine.roots.Remove(this);
        }

        /// <summary>A copy of this object, its children and their components' fields.</summary>
        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name, true) { _activeSelf = _activeSelf, tag = tag };
            var t = copy.transform;
            t.localPosition = transform.localPosition; t.localRotation = transform.localRotation; t.localScale = transform.localScale;
            foreach (var c in components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                // Every field is copied as it stands, private and unserialized ones included, and
                // references to objects inside the original hierarchy still point at the original;
                // Unity copies only serialized fields and remaps such references to the copy.
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                    if (type != typeof(MonoBehaviour) && type != typeof(Component))
                        foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(cc, f.GetValue(c));
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            foreach (var child in transform.children) child.gameObject.Clone(t);
            if (parent != null) { t._parent = parent; parent.children.Add(t); }
            else
            {
                copy.isAsset = false;
                foreach (var g in copy.Walk(true)) g.isAsset = false;
                Engine.roots.Add(copy);
                copy.name = name + "(Clone)";
                if (copy.live) copy.Propagate(true);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.live) { if (value) mb.Activate(); else mb.Disable(); }
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal void Activate()
        {
            if (!awoken) { awoken = true; Engine.Register(this); Call("Awake"); }
            if (enabled && !onEnabled && gameObject.live && !destroyed) { onEnabled = true; Call("OnEnable"); }
        }

        /// <summary>Disabling a behaviour leaves its coroutines running; deactivating its object stops them.</summary>
        internal void Disable()
        {
            if (onEnabled) { onEnabled = false; Call("OnDisable"); }
        }

        internal void Deactivate(bool destroying)
        {
            Disable();
            StopAllCoroutines();
            if (destroying && awoken) Call("OnDestroy");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the most derived message method of that name; an exception is logged and ends only this call.</summary>
        internal void Call(string message)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>
        /// If this behaviour's object is inactive, the coroutine ends at once with no message here;
        /// Unity logs an error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            Engine.Start(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines) co.done = true;
            coroutines.Clear();
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool wasLive = gameObject.live;
            if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this); else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
            if (worldPositionStays) { position = pos; rotation = rot; localScale = p == null ? scale : Div(scale, p.lossyScale); }
            if (gameObject.live != wasLive) gameObject.Propagate(gameObject.live);
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Div(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
    }
}
