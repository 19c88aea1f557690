// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; } = "";
        static bool Live(Object o) => (object)o != null && !o.dead;
        public static implicit operator bool(Object o) => Live(o);
        public static bool operator ==(Object a, Object b) => Live(a) || Live(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && !Live(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => Live(this) ? name + " (" + GetType().FullName + ")" : "null";

        public static T Instantiate<T>(T o) where T : Object => (T)EngineHost.Clone(o, null, false, false, default, default);
        public static T Instantiate<T>(T o, Transform parent, bool worldPositionStays = false) where T : Object => (T)EngineHost.Clone(o, parent, worldPositionStays, false, default, default);
        public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot, Transform parent = null) where T : Object => (T)EngineHost.Clone(o, parent, false, true, pos, rot);
        public static void Destroy(Object o) { if (o) EngineHost.pend.Add(o); }
        public static void Destroy(Object o, float t) { if (t <= 0) Destroy(o); else EngineHost.Later(t, () => Destroy(o)); }
        public static void DestroyImmediate(Object o) { if (o) EngineHost.Kill(o); }
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).transform.root.gameObject.kept = true;
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            var a = FindObjectsOfType<T>(includeInactive);
            return a.Length > 0 ? a[0] : null;
        }
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var l = new List<T>();
            foreach (var g in EngineHost.All)
                if (includeInactive ? g.Scene : g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is T t) l.Add(t);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool en = true, awoke, on, started;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; if (this is MonoBehaviour) EngineHost.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator e)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(e);
            EngineHost.cos.Add(c);
            EngineHost.Step(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no matching method makes this throw a NullReferenceException, while
            // Unity only logs that the coroutine couldn't be started.
            var c = StartCoroutine((IEnumerator)GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(this, null));
            if (c != null) c.name = methodName;
            return c;
        }
        public void StopCoroutine(string methodName) => EngineHost.Stop(x => x.owner == this && x.name == methodName);
        public void StopCoroutine(Coroutine c) { if (c != null) EngineHost.Stop(x => x == c); }
        public void StopAllCoroutines() => EngineHost.Stop(x => x.owner == this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Unity sends Awake and OnEnable to a new ScriptableObject, but here only the constructor
        /// runs, so neither message reaches it.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool self = true, asset, kept;
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(typeof(Transform), name) => EngineHost.All.Add(this);
        public GameObject(string name, params Type[] types) : this(name) { foreach (var t in types) AddComponent(t); }
        internal GameObject(Type tt, string name)
        {
            this.name = name;
            transform = (Transform)Activator.CreateInstance(tt, true);
            transform.gameObject = this;
            comps.Add(transform);
        }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !dead && (transform.p == null ? !asset : transform.p.gameObject.activeInHierarchy);
        internal bool Scene => !dead && !transform.root.gameObject.asset;
        public void SetActive(bool v) { if (self == v) return; self = v; EngineHost.Refresh(this); }
        /// <summary>
        /// Comparing against an undefined tag just returns false here, while Unity logs an error
        /// for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                if (t.IsInstanceOfType(transform)) return transform;
                var o = transform;
                var n = (Transform)Activator.CreateInstance(t, true);
                n.gameObject = this;
                n.p = o.p; n.kids = o.kids;
                n.localPosition = o.localPosition; n.localRotation = o.localRotation; n.localScale = o.localScale;
                foreach (var k in n.kids) k.p = n;
                if (o.p != null) o.p.kids[o.p.kids.IndexOf(o)] = n;
                comps[0] = transform = n;
                return n;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            comps.Add(c);
            EngineHost.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var l = GetComponentsInChildren<T>(includeInactive); return l.Length > 0 ? l[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
        void Collect<T>(List<T> l, bool inc)
        {
            foreach (var c in comps) if (c is T t) l.Add(t);
            foreach (var k in transform.kids) if (inc || k.gameObject.self) k.gameObject.Collect(l, inc);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.p) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws. Inactive objects are
        /// left out, as in Unity.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.All.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => p; set => SetParent(value); }
        public Transform root => p == null ? this : p.root;
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public Vector3 position
        {
            get => p == null ? localPosition : p.TransformPoint(localPosition);
            set => localPosition = p == null ? value : p.InverseTransformPoint(value);
        }
        public Vector3 up => rotation * Vector3.up;
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
        public Vector3 TransformPoint(Vector3 v) => position + rotation * Vector3.Scale(lossyScale, v);
        public Vector3 InverseTransformPoint(Vector3 v) => Div(Quaternion.Inverse(rotation) * (v - position), lossyScale);
        public void Translate(Vector3 v) => position += rotation * v;
        public void SetParent(Transform np) => SetParent(np, true);
        public void SetParent(Transform np, bool worldPositionStays) { Reparent(np, worldPositionStays); EngineHost.Refresh(gameObject); }
        internal void Reparent(Transform np, bool stays)
        {
            Vector3 wp = position, ws = lossyScale; var wr = rotation;
            p?.kids.Remove(this);
            p = np;
            np?.kids.Add(this);
            if (!stays) return;
            position = wp; rotation = wr;
            localScale = p == null ? ws : Div(ws, p.lossyScale);
        }
        public void SetAsLastSibling() { if (p != null) { p.kids.Remove(this); p.kids.Add(this); } }
        public Transform Find(string path)
        {
            var t = this;
            foreach (var n in path.Split('/')) if ((t = t.kids.Find(k => k.name == n)) == null) return null;
            return t;
        }
    }

    /// <summary>
    /// Only sizeDelta and offsetMin exist here, as independent stored values. In Unity they are
    /// linked through the anchors, so setting one changes the other.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMin { get; set; }
    }
}
