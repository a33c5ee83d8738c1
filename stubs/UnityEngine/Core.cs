// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Engine.Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = Engine.Clone(original, null, false);
            var t = (c as GameObject)?.transform ?? (c as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return c;
        }
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault(o => !(o is Behaviour b) || b.enabled);
        public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = (target as GameObject) ?? (target as Component)?.gameObject;
            // This stub always marks the root of the given object. Unity applies DontDestroyOnLoad
            // only to root objects and warns for the others.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy, placeholder;
        internal static long serials;
        internal readonly long serial = ++serials;
        RectTransform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform, whereas in Unity only UI objects do and
            // plain ones get a Transform.
            _transform = new RectTransform { go = this };
            components.Add(_transform);
            Engine.objects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activation(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Added(mb);
            return c;
        }

        internal Component Find(Type t, bool create)
        {
            foreach (var c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            // On a placeholder object, a missing component of a creatable type is added and filled
            // here, where Unity's GetComponent would return null.
            if (!create || !placeholder) return null;
            var make = Engine.Concrete(t);
            if (make == null) return null;
            var added = AddComponent(make);
            Engine.FillComponent(added);
            return added;
        }
        public T GetComponent<T>() => (T)(object)Find(typeof(T), true);
        public Component GetComponent(Type type) => Find(type, true);
        public T GetComponentInChildren<T>() => _transform.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => _transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => _transform.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _transform.GetComponentsInChildren<T>(includeInactive);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name ?? ""; set { if (go != null) go.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>()
        {
            var r = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.GetComponents<T>());
            return r.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, eulerAngles;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public Vector3 position
        {
            // World position here is the parent's position plus the local position, ignoring
            // parent rotation and scale, which Unity applies.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        /// <summary>
        /// World rotation here is just the local rotation, unlike Unity, which combines it with
        /// every parent's rotation.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        /// <summary>
        /// Only the eulerAngles field changes and rotation stays as it was, whereas Unity turns the
        /// transform.
        /// </summary>
        public void Rotate(Vector3 euler) => eulerAngles += euler;
        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || destroyed) return;
            bool was = gameObject.activeInHierarchy;
            var pos = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = pos;
            if (was != gameObject.activeInHierarchy) Engine.Activation(gameObject, !was);
        }

        public Transform GetChild(int index)
        {
            while (gameObject.placeholder && index >= children.Count) Engine.Blank("Child" + children.Count, this);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        /// <summary>
        /// On a placeholder object, missing path parts are created as blank children, where Unity
        /// returns null.
        /// </summary>
        public Transform Find(string n) => Find(n, gameObject.placeholder);
        internal Transform Find(string n, bool create)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    if (!create) return null;
                    next = Engine.Blank(part, t).transform;
                }
                t = next;
            }
            return t;
        }
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Clamp(index, 0, _parent.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> Tree(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.Tree(includeInactive)) yield return d;
        }
        public new T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public new T GetComponentInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).FirstOrDefault();
        public new T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, offsetMin, offsetMax, pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100), anchoredPosition;
        /// <summary>
        /// The rect is built from sizeDelta and pivot alone. Unity's rect also depends on the
        /// anchors, so the two agree only when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) Engine.EnabledChanged(mb); }
        }
        public bool isActiveAndEnabled => _enabled && go != null && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> f;
        public WaitUntil(Func<bool> predicate) { f = predicate; }
        public override bool keepWaiting => !f();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> f;
        public WaitWhile(Func<bool> predicate) { f = predicate; }
        public override bool keepWaiting => f();
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool stopped, done;
    }
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        public bool isDone => done;
        /// <summary>
        /// Progress is only ever 0 or 1 here, whereas Unity also reports the values in between.
        /// </summary>
        public float progress => done ? 1f : 0f;
    }
}
