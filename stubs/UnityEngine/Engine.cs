// The engine stand-in's frame loop, lifecycle messages, coroutines, scenes, cloning and placeholders (non-Unity API).
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, string> Settings = new Dictionary<string, string> { ["host"] = "127.0.0.1" };
        public static List<string> Log = new List<string>();
        public static event Action<float> Frame;
        public static readonly string[] Scenes = { "0_Splash", "1_Login", "2_Dashboard" };

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static Action<int, string> builder;
        static int defer;
        static (int index, AsyncOperation op)? pendingScene;
        static float fixedAcc;
        static readonly Assembly asm = typeof(Engine).Assembly;
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        public static void Boot(Action<int, string> sceneBuilder)
        {
            foreach (var mb in behaviours.ToList()) if (mb.awoken) Send(mb, "OnDestroy"); // as at application quit: static event handlers unsubscribe
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); coroutines.Clear(); keys.Clear(); nextKeys.Clear();
            pendingScene = null; defer = 0; fixedAcc = 0; Time.Reset(); EventSystem.current = null; PlayerPrefs.Reload();
            builder = sceneBuilder;
            LoadNow(0);
            foreach (var mb in behaviours.ToList()) if (mb.isActiveAndEnabled) Send(mb, "OnApplicationFocus", true);
        }

        internal static void Did(string what) { Log.Add(what); Console.WriteLine("[engine] " + what); }
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Console.Error.WriteLine("[exception] " + e);
        }

        // ---- frames ----
        public static void Tick(float dt)
        {
            Time.Advance(dt);
            // Each Tick swaps in the keys pressed since the previous Tick and starts an empty set,
            // so a key given to PressKey counts as held for exactly one frame.
            keys = nextKeys; nextKeys = new HashSet<KeyCode>();
            foreach (var mb in behaviours.ToList())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator r) StartCoroutine(mb, r);
                }
            Each("Update");
            StepCoroutines(false);
            // FixedUpdate runs here, after Update and the first coroutine pass. In Unity,
            // FixedUpdate runs before Update in the frame. Behaviours that depend on that order
            // will see it reversed.
            if (Time.fixedDeltaTime > 0)
                for (fixedAcc += Time.deltaTime; fixedAcc >= Time.fixedDeltaTime; fixedAcc -= Time.fixedDeltaTime) Each("FixedUpdate");
            // The Frame event is raised after all FixedUpdate steps and before LateUpdate, with
            // the scaled frame delta.
            try { Frame?.Invoke(Time.deltaTime); } catch (Exception e) { Report(e); }
            Each("LateUpdate");
            StepCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                var q = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
            if (pendingScene is var (index, op))
            {
                pendingScene = null;
                LoadNow(index);
                op.done = true;
            }
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToList()) if (mb.started && mb.isActiveAndEnabled) Send(mb, message);
        }

        public static void Run(float seconds, float step = 0.05f)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 1e-5f) Tick(Math.Min(step, end - Time.realtimeSinceStartup));
        }

        public static bool RunUntil(Func<bool> cond, float timeoutRealSeconds = 10, float step = 0.05f)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (!cond())
            {
                if (sw.Elapsed.TotalSeconds > timeoutRealSeconds) return cond();
                Tick(step);
                System.Threading.Thread.Sleep(2);
            }
            return true;
        }

        public static void PressKey(KeyCode key) => nextKeys.Add(key);

        public static IEnumerable<GameObject> Roots() => objects.Where(g => g.transform.parent == null).ToList();

        public static GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var r in Roots().Where(g => g.name == parts[0]))
            {
                var t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1], false);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- messages and lifecycle ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static MethodInfo Method(Type t, string name, int argc)
        {
            if (methods.TryGetValue((t, name, argc), out var m)) return m;
            for (var x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                m = x.GetMethods(All).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argc);
            return methods[(t, name, argc)] = m;
        }

        internal static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args.Length == 0 ? null : args); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (defer == 0) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) { mb.onEnabled = true; Send(mb, "OnEnable"); }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Send(mb, "OnDisable");
        }

        static void WakeAll()
        {
            foreach (var mb in behaviours.ToList()) Wake(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (defer > 0 || !mb.awoken) return;
            if (mb.enabled) Wake(mb); else Sleep(mb);
        }

        static IEnumerable<GameObject> ActiveSelfTree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                if (c.gameObject.active) foreach (var d in ActiveSelfTree(c.gameObject)) yield return d;
        }

        internal static void Activation(GameObject go, bool on)
        {
            if (on && defer > 0) return;
            foreach (var g in ActiveSelfTree(go).ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (on) Wake(mb);
                    else { Sleep(mb); StopCoroutines(mb); }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToList()) DestroyNow(c.gameObject);
                var mbs = g.components.OfType<MonoBehaviour>().ToList();
                foreach (var mb in mbs) Sleep(mb);
                foreach (var mb in mbs) if (mb.awoken) Send(mb, "OnDestroy");
                foreach (var mb in mbs) StopCoroutines(mb);
                foreach (var c in g.components) c.destroyed = true;
                g.transform._parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.go == g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb);
                    behaviours.Remove(mb);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine { owner = mb };
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            coroutines.Add(c);
            c.frame = Time.frameCount;
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb) c.stopped = true;
        }

        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.stopped || c.owner.destroyed) { c.done = true; return; }
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine n: return n.done;
                default: return true;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.stopped || (!endOfFrame && c.frame == Time.frameCount)) continue;
                bool ready;
                try { ready = Ready(c, endOfFrame); }
                catch (Exception e) { Report(e); c.done = true; continue; }
                if (ready) { c.frame = Time.frameCount; Step(c); }
            }
            coroutines.RemoveAll(c => c.done || c.stopped);
        }

        // ---- scenes ----
        internal static AsyncOperation RequestScene(int index)
        {
            var op = new AsyncOperation();
            if (index < 0 || index >= Scenes.Length) Debug.LogError($"Scene {index} couldn't be loaded: it is not in the build settings.");
            else pendingScene = (index, op);
            return op;
        }

        internal static int SceneIndex(string name) => Array.IndexOf(Scenes, name);

        static void LoadNow(int index)
        {
            foreach (var r in Roots()) if (!r.dontDestroy) DestroyNow(r);
            long mark = GameObject.serials;
            defer++;
            try
            {
                builder?.Invoke(index, Scenes[index]);
                foreach (var g in objects.Where(g => g.serial > mark).ToList()) Fill(g);
            }
            catch (Exception e) { Report(e); }
            finally { defer--; }
            WakeAll();
        }

        // ---- placeholders ----
        public static void FillPlaceholders(GameObject root)
        {
            defer++;
            try { foreach (var t in root.transform.Tree(true).ToList()) Fill(t.gameObject); }
            finally { defer--; }
            if (defer == 0) WakeAll();
        }

        static void Fill(GameObject g)
        {
            foreach (var c in g.components.ToList()) FillComponent(c);
        }

        static bool IsEngine(Type t) => t.Assembly == asm && typeof(Object).IsAssignableFrom(t);

        static bool Plain(Type t) => IsEngine(t) || t.IsPrimitive || t == typeof(string);

        internal static Type Concrete(Type t)
        {
            if (t.Assembly != asm || !typeof(Component).IsAssignableFrom(t)) return null;
            if (typeof(UI.Graphic) == t) return typeof(UI.Text);
            if (typeof(UI.MaskableGraphic) == t) return typeof(UI.Image);
            if (typeof(UI.Selectable) == t) return typeof(UI.Button);
            if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(UIBehaviour)) return null;
            return t;
        }

        internal static GameObject Blank(string name, Transform parent)
        {
            var g = new GameObject(name) { placeholder = true };
            g.transform.SetParent(parent, false);
            return g;
        }

        internal static void FillComponent(Component c)
        {
            for (var x = c.GetType(); x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
                foreach (var f in x.GetFields(All))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.GetValue(c) != null) continue;
                    if (x.Assembly == asm ? !f.IsPublic || !typeof(Component).IsAssignableFrom(f.FieldType) : !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var t = f.FieldType;
                    object v = null;
                    if (t == typeof(string)) v = "";
                    else if (f.IsDefined(typeof(HideInInspector))) continue;
                    else if (t == typeof(GameObject)) v = Blank(f.Name, c.transform);
                    else if (typeof(Transform).IsAssignableFrom(t)) v = Blank(f.Name, c.transform).transform;
                    else if (Concrete(t) is Type ct)
                    {
                        var comp = Blank(f.Name, c.transform).AddComponent(ct);
                        FillComponent(comp);
                        v = comp;
                    }
                    else if (IsEngine(t) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        var o = (Object)Activator.CreateInstance(t, true);
                        o.name = f.Name;
                        v = o;
                    }
                    else if (t.IsArray && Plain(t.GetElementType())) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Plain(t.GetGenericArguments()[0])) v = Activator.CreateInstance(t);
                    if (v != null) f.SetValue(c, v);
                }
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = (original as GameObject) ?? (original as Component)?.gameObject;
            if (srcGo == null)
                return (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(original, null);
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            defer++;
            try
            {
                copy = CloneTree(srcGo, map);
                copy.name = srcGo.name + "(Clone)";
                foreach (var kv in map) if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
                copy.transform.position = srcGo.transform.position;
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            }
            finally { defer--; }
            if (defer == 0) WakeAll();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { active = s.active, placeholder = s.placeholder };
            map[s] = g;
            foreach (var sc in s.components)
            {
                if (sc is Transform) { map[sc] = g.transform; continue; }
                var c = g.AddComponent(sc.GetType());
                if (sc is Behaviour b) ((Behaviour)c).enabled = b.enabled;
                map[sc] = c;
            }
            foreach (var child in s.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform._parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static bool Serialized(Type t) =>
            !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface &&
            (!t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>)) &&
            (t.IsValueType || t == typeof(string) || t.IsArray || t.IsGenericType || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t) || (t.Attributes & TypeAttributes.Serializable) != 0);

        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            for (var x = s.GetType(); x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component); x = x.BaseType)
                foreach (var f in x.GetFields(All))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (x.Assembly != asm && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType))) continue;
                    f.SetValue(d, Remap(f.GetValue(s), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case UnityEventBase e: // listeners on the tree's own components are kept (as a prefab's persistent calls), retargeted
                    var ne = (UnityEventBase)Activator.CreateInstance(e.GetType(), true);
                    foreach (var d in e.listeners) if (d.Target is Object t && map.TryGetValue(t, out var nt)) ne.listeners.Add(Delegate.CreateDelegate(d.GetType(), nt, d.Method));
                    return ne;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var i in l) nl.Add(Remap(i, map));
                    return nl;
                // A [Serializable] class field is copied by value, its references into the tree remapped (as Unity serialises it).
                case var _ when v.GetType().IsClass && v.GetType().IsNested && (v.GetType().Attributes & TypeAttributes.Serializable) != 0 && v.GetType().Assembly != typeof(object).Assembly:
                    var nv = Activator.CreateInstance(v.GetType(), true);
                    foreach (var f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                        if (!f.IsInitOnly) f.SetValue(nv, Remap(f.GetValue(v), map));
                    return nv;
                default: return v;
            }
        }
    }
}
