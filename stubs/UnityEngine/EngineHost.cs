// Stand-in for the Unity engine (UnityEngine): the player loop the host drives (EngineHost), messages, coroutines, physics, cloning.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float DeltaTime = 1f / 60f;
        public static string DataPath;
        public static Vector3 MousePosition;
        public static bool MouseButton;
        internal static List<GameObject> All = new List<GameObject>();
        internal static List<Object> pend = new List<Object>();
        internal static List<Coroutine> cos = new List<Coroutine>();
        internal static List<(string, LoadSceneMode)> loads = new List<(string, LoadSceneMode)>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool held, down, up;
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static List<(float at, Action a)> later = new List<(float, Action)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static bool inFrame, eofPhase;
        static int building;

        public static List<GameObject> Roots => All.FindAll(g => !g.dead && g.transform.p == null && !g.asset);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void PressKey(KeyCode key) => keysNext.Add(key);
        public static GameObject Prefab(string name) => new GameObject(typeof(Transform), name) { asset = true };
        public static void SendMessageToAll(string method, params object[] args) { foreach (var b in Live()) if (!b.dead) Send(b, method, args); }
        internal static void Later(float t, Action a) => later.Add((Time.time + t, a));

        public static void Reset()
        {
            foreach (var g in All) if (g.Scene) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
            All.Clear(); pend.Clear(); cos.Clear(); later.Clear(); scenes.Clear(); loads.Clear(); contacts.Clear(); keys.Clear(); keysNext.Clear();
            DG.Tweening.ShortcutExtensions.tw.Clear();
            building = 0; inFrame = eofPhase = held = down = up = MouseButton = false;
            MousePosition = default;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
            PlayerPrefs.d = null;
        }

        /// <summary>
        /// Unlike Unity's player loop, a frame here sends only Start and Update. No FixedUpdate or
        /// LateUpdate message is sent, and physics runs once per frame on the scaled delta time
        /// rather than in fixed steps of Time.fixedDeltaTime.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            down = MouseButton && !held; up = !MouseButton && held; held = MouseButton;
            keys = keysNext; keysNext = new HashSet<KeyCode>();
            Time.unscaledDeltaTime = DeltaTime; Time.unscaledTime += DeltaTime;
            Time.deltaTime = DeltaTime * Time.timeScale; Time.time += Time.deltaTime;
            foreach (var b in Live()) if (!b.started && b.en && !b.dead && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            Each("Update");
            Physics();
            foreach (var c in cos.ToArray()) if (!c.eof && Ready(c)) Step(c);
            eofPhase = true;
            foreach (var c in cos.ToArray()) if (c.eof && Ready(c)) Step(c);
            eofPhase = false;
            var due = later.FindAll(l => l.at <= Time.time);
            later.RemoveAll(l => l.at <= Time.time);
            foreach (var l in due) l.a();
            while (pend.Count > 0) { var l = pend; pend = new List<Object>(); foreach (var o in l) Kill(o); }
            while (loads.Count > 0) { var (n, m) = loads[0]; loads.RemoveAt(0); Load(n, m); }
            All.RemoveAll(g => g.dead);
            inFrame = false;
        }

        static List<MonoBehaviour> Live()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in All) if (g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour b) l.Add(b);
            return l;
        }
        static void Each(string m) { foreach (var b in Live()) if (b.started && b.en && !b.dead && b.gameObject.activeInHierarchy) Send(b, m); }

        static void Load(string n, LoadSceneMode m)
        {
            if (!scenes.TryGetValue(n, out var build)) throw new ArgumentException("Scene '" + n + "' is not registered");
            if (m == LoadSceneMode.Single) { foreach (var g in Roots) if (!g.kept) Kill(g); }
            building++;
            try { build(); } finally { building--; }
            foreach (var g in Roots) Refresh(g);
        }

        static readonly Dictionary<(Type, string), MethodInfo> mcache = new Dictionary<(Type, string), MethodInfo>();
        internal static void Send(MonoBehaviour b, string m, params object[] a)
        {
            var t = b.GetType();
            if (!mcache.TryGetValue((t, m), out var mi))
            {
                for (var x = t; mi == null && x != typeof(MonoBehaviour); x = x.BaseType)
                    mi = Array.Find(x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), q => q.Name == m);
                mcache[(t, m)] = mi;
            }
            if (mi == null) return;
            var n = mi.GetParameters().Length;
            if (n != 0 && n != a.Length) return;
            try { mi.Invoke(b, n == 0 ? null : a); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        static void Msg(GameObject g, string m, object a)
        {
            if (g.activeInHierarchy) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && !b.dead) Send(b, m, a);
        }

        internal static void Refresh(GameObject g)
        {
            if (building > 0 || g.dead) return;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.dead) continue;
                if (g.activeInHierarchy && !b.awoke) { b.awoke = true; Send(b, "Awake"); }
                if (b.awoke && !b.dead && (g.activeInHierarchy && b.en) != b.on) { b.on = !b.on; Send(b, b.on ? "OnEnable" : "OnDisable"); }
            }
            if (!g.activeInHierarchy) Stop(c => c.owner.gameObject == g);
            foreach (var k in g.transform.kids.ToArray()) Refresh(k.gameObject);
        }

        internal static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is GameObject g) { g.transform.p?.kids.Remove(g.transform); Bye(g); }
            else if (o is Component c) { if (c is Transform) return; c.gameObject.comps.Remove(c); Bye(c); c.dead = true; }
            else o.dead = true;
        }
        static void Bye(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) Bye(c);
            foreach (var k in g.transform.kids.ToArray()) Bye(k.gameObject);
            g.dead = true;
            foreach (var c in g.comps) c.dead = true;
        }
        static void Bye(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            Stop(x => x.owner == b);
            if (b.on) { b.on = false; Send(b, "OnDisable"); }
            if (b.awoke) Send(b, "OnDestroy");
        }

        internal static void Stop(Predicate<Coroutine> p)
        {
            foreach (var c in cos) if (p(c)) c.done = true;
            cos.RemoveAll(c => c.done);
        }
        static bool Ready(Coroutine c) => !c.done && c.ready <= Time.frameCount && Time.time >= c.wake;
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); Stop(q => q == c); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) Stop(q => q == c); continue; }
                var y = e.Current;
                c.eof = false; c.wake = 0; c.ready = Time.frameCount + 1;
                if (y is IEnumerator n) { c.stack.Push(n); continue; }
                if (y is WaitForSeconds w) c.wake = Time.time + w.s;
                else if (y is WaitForEndOfFrame) { c.eof = true; if (inFrame && !eofPhase) c.ready--; }
                return;
            }
        }

        /// <summary>
        /// Physics is much simpler than Unity's. Every collider is treated as a circle of radius R
        /// around its transform's position, and rigidbodies only integrate gravity and their own
        /// velocity, with no collision response pushing bodies apart.
        /// </summary>
        static void Physics()
        {
            float dt = Time.deltaTime;
            var cols = new List<Collider2D>();
            var rbs = new List<Rigidbody2D>();
            foreach (var g in All.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.comps)
                    if (c is Rigidbody2D r && r.simulated && !r.isKinematic)
                    {
                        r.velocity.y -= 9.81f * r.gravityScale * dt;
                        var t = g.transform;
                        t.position += (Vector3)(r.velocity * dt);
                        t.rotation = Quaternion.Euler(0, 0, r.angularVelocity * dt) * t.rotation;
                    }
                    else if (c is Collider2D k && k.en) { var r2 = k.attachedRigidbody; if (r2 == null || r2.simulated) { cols.Add(k); rbs.Add(r2); } }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var hits = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (rbs[i] == rbs[j] || !Dyn(rbs[i]) && !Dyn(rbs[j])) continue;
                    Collider2D a = cols[i], b = cols[j];
                    var d = a.transform.position - b.transform.position;
                    if (new Vector2(d.x, d.y).magnitude >= a.R + b.R) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b))) hits.Add((a, b));
                }
            contacts = now;
            // Only enter messages are sent. Unlike Unity, there is no OnCollisionStay2D,
            // OnCollisionExit2D, OnTriggerStay2D or OnTriggerExit2D, so a pair that separates just
            // drops out of the contact set.
            foreach (var (a, b) in hits) { bool t = a.isTrigger || b.isTrigger; Hit(a, b, t); Hit(b, a, t); }
        }
        static bool Dyn(Rigidbody2D r) => r != null && !r.isKinematic;
        static void Hit(Collider2D a, Collider2D o, bool trig)
        {
            // Triggers receive the other Collider2D, as in Unity. The Collision2D filled here
            // holds only collider, gameObject, transform and rigidbody, with no contact points or
            // relative velocity.
            object arg = trig ? o : new Collision2D { collider = o, gameObject = o.gameObject, transform = o.transform, rigidbody = o.attachedRigidbody };
            var m = trig ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
            Msg(a.gameObject, m, arg);
            var r = a.attachedRigidbody;
            if (r != null && r.gameObject != a.gameObject) Msg(r.gameObject, m, arg);
        }

        internal static Object Clone(Object o, Transform parent, bool stays, bool place, Vector3 pos, Quaternion rot)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (!(o is GameObject) && !(o is Component))
            {
                var n = (Object)Activator.CreateInstance(o.GetType(), true);
                map[o] = n;
                Copy(o, n, map);
                n.name = o.name + "(Clone)";
                return n;
            }
            var s = (o as Component)?.gameObject ?? (GameObject)o;
            var g = Dup(s, map);
            foreach (var kv in map) if (kv.Key is Component c) Copy(c, kv.Value, map);
            g.name = s.name + "(Clone)";
            var t = g.transform;
            if (stays || parent == null) { t.localPosition = s.transform.position; t.localRotation = s.transform.rotation; }
            if (parent != null) t.Reparent(parent, stays);
            if (place) { t.position = pos; t.rotation = rot; }
            Refresh(g);
            return map[o];
        }
        static GameObject Dup(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.transform.GetType(), s.name) { tag = s.tag, self = s.self };
            All.Add(g);
            map[s] = g; map[s.transform] = g.transform;
            foreach (var c in s.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = g; g.comps.Add(n); map[c] = n;
                    if (c is Behaviour b) ((Behaviour)n).en = b.en;
                }
            var t = g.transform;
            t.localPosition = s.transform.localPosition; t.localRotation = s.transform.localRotation; t.localScale = s.transform.localScale;
            foreach (var k in s.transform.kids) { var kt = Dup(k.gameObject, map).transform; kt.p = t; t.kids.Add(kt); }
            return g;
        }
        static void Copy(object s, object d, Dictionary<Object, Object> map) { foreach (var f in Fields(s.GetType())) f.SetValue(d, CopyVal(f.GetValue(s), map)); }
        static object CopyVal(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEventBase e: return e.Clone(x => map.TryGetValue(x, out var m2) ? m2 : x);
                case Array a:
                    var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) r.SetValue(CopyVal(a.GetValue(i), map), i);
                    return r;
                case IList l:
                    var n = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) n.Add(CopyVal(x, map));
                    return n;
            }
            if (v.GetType().IsValueType) return v;
            var c = Activator.CreateInstance(v.GetType(), true);
            Copy(v, c, map);
            return c;
        }

        static readonly HashSet<Type> stop = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(ScriptableObject) };
        static readonly Dictionary<Type, List<FieldInfo>> fcache = new Dictionary<Type, List<FieldInfo>>();
        internal static List<FieldInfo> Fields(Type t)
        {
            if (fcache.TryGetValue(t, out var l)) return l;
            l = new List<FieldInfo>();
            for (var x = t; x != null && !stop.Contains(x); x = x.BaseType)
            {
                bool eng = x.Namespace != null && (x.Namespace.StartsWith("UnityEngine") || x.Namespace == "TMPro");
                int at = 0;
                foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || eng || f.IsDefined(typeof(SerializeField))) && Ser(f.FieldType)) l.Insert(at++, f);
            }
            return fcache[t] = l;
        }
        static bool Ser(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
            || (t.IsArray ? Ser(t.GetElementType())
            : t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Ser(t.GetGenericArguments()[0])
            : (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true);
    }
}
