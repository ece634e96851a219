// Stand-in for the engine's object model (UnityEngine): Object with the engine's null for destroyed
// objects, GameObject, Component, Behaviour and MonoBehaviour, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _Destroyed;
        [NonSerialized] string _Name = "";

        public virtual string name { get => _Name; set => _Name = value; }

        static bool Dead(Object o) => o is null || o._Destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a component can be copied; for any other object, such as a
            // ScriptableObject, which Unity can clone, source is null here.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.Copy(source, map);
            copy.name = source.name + "(Clone)";
            Engine.AwakeTree(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once, while Unity waits until the end of the current frame.
            if (Dead(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            go._Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go._Components)
                        if (c is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> _Components = new List<Component>();
        [NonSerialized] internal bool _Kept;
        [NonSerialized] internal bool _IsAsset;
        [NonSerialized] bool _Active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        /// A RectTransform among the types replaces the Transform, as for a UI object.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _IsAsset = Engine.BuildingAssets;
            // Any other listed type is ignored, whereas Unity adds each given component.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            if (!_IsAsset) Engine.Objects.Add(this);
        }

        public bool activeSelf => _Active;
        public bool activeInHierarchy => _Active && !_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c)
        {
            c._GameObject = this;
            _Components.Add(c);
            if (c is MonoBehaviour mb && !_IsAsset) Engine.Behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            // A loaded scene gives null serialized arrays as empty ones.
            foreach (var f in Cloner.Fields(typeof(T)))
                if (f.FieldType.IsArray && f.GetValue(c) == null && Cloner.Serialized(f))
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            Attach(c);
            // Only Awake is sent; Unity also calls OnEnable on an enabled script of an active
            // object.
            if (c is MonoBehaviour mb) Engine.Awake(mb);
            return c;
        }

        public T GetComponent<T>() => _Components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, while Unity by default returns a component only
            // from an active object.
            foreach (var go in Tree())
                foreach (var c in go._Components)
                    if (c is T t) return t;
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform._Children.ToList())
                foreach (var go in child.gameObject.Tree())
                    yield return go;
        }

        public void SetActive(bool value)
        {
            if (_Active == value) return;
            var before = Tree().Where(g => g.activeInHierarchy).ToList();
            _Active = value;
            if (value)
            {
                Engine.AwakeTree(this);
            }
            else
            {
                foreach (var go in before)
                    foreach (var c in go._Components)
                        c.OnDeactivate();
            }
        }

        /// <summary>
        /// An unknown tag yields null in this stub, unlike Unity, which throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);

        /// Calls the named method, whatever its access, on every script of this object.
        public void SendMessage(string methodName)
        {
            // A name that no script has is ignored silently, whereas Unity's default reports an
            // error when no receiver is found.
            foreach (var mb in _Components.OfType<MonoBehaviour>().ToList())
                Engine.Call(mb, methodName);
        }

        internal void DestroyTree()
        {
            foreach (var child in transform._Children.ToList()) child.gameObject.DestroyTree();
            // The scripts get no OnDisable or OnDestroy, unlike Unity.
            foreach (var c in _Components.ToList()) c.DestroyComponent();
            transform.SetParent(null);
            _Destroyed = true;
            Engine.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _GameObject;

        public GameObject gameObject => _GameObject;
        public Transform transform => _GameObject.transform;
        public override string name { get => _GameObject.name; set => _GameObject.name = value; }
        public string tag { get => _GameObject.tag; set => _GameObject.tag = value; }
        public bool CompareTag(string t) => _GameObject.CompareTag(t);
        public T GetComponent<T>() => _GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _GameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => _GameObject.GetComponentInParent<T>();

        internal virtual void OnDeactivate() { }

        internal virtual void DestroyComponent()
        {
            OnDeactivate();
            _Destroyed = true;
            _GameObject._Components.Remove(this);
            if (this is MonoBehaviour mb) Engine.Behaviours.Remove(mb);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public sealed class Coroutine
    {
        internal IEnumerator _Routine;
        internal MonoBehaviour _Owner;
        internal float _ResumeTime;
        internal int _ResumeFrame;
        internal bool _Done;
    }

    public sealed class WaitForSeconds
    {
        internal float _Seconds;
        public WaitForSeconds(float seconds) { _Seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _Awoken, _Started;
        [NonSerialized] internal List<Coroutine> _Coroutines = new List<Coroutine>();

        /// Runs the routine at once up to its first yield; on an inactive object it does not start.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            var co = new Coroutine { _Routine = routine, _Owner = this };
            _Coroutines.Add(co);
            Engine.Coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co._Done = true;
            _Coroutines.Remove(co);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in _Coroutines) co._Done = true;
            _Coroutines.Clear();
        }

        internal override void OnDeactivate() => StopAllCoroutines();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The type is ignored, so adding a script never adds its required components, as Unity does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is called, unlike Unity's CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// Copies a hierarchy for Instantiate: serialized fields of scripts, the whole state of the
    /// engine's own components, references inside the copied hierarchy pointed at the copies.
    static class Cloner
    {
        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Object).Assembly);

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            foreach (var go in source.Tree())
            {
                var copy = new GameObject(go.name, go.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                copy.tag = go.tag;
                copy.SetActive(go.activeSelf);
                map[go] = copy;
                map[go.transform] = copy.transform;
                pairs.Add((go.transform, copy.transform));
                if (go != source) copy.transform._Reparent(((Transform)map[go.transform.parent]));
                foreach (var c in go._Components.Skip(1))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(cc);
                    map[c] = cc;
                    pairs.Add((c, cc));
                }
            }
            foreach (var (from, to) in pairs)
                foreach (var f in Fields(from.GetType()).Where(Serialized))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            return (GameObject)map[source];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
