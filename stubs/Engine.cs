// Stand-in for the Unity engine core: objects and components, Unity's null, lifecycle messages,
// Instantiate with reference remapping, end-of-frame Destroy, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name;
        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o == null ? IsNull(this) : o is Object && this == (Object)o; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives just the name; Unity's Object.ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var c = original as Component;
            // Only a GameObject or a Component can be cloned here, as any other Object fails this
            // cast, while Unity also clones assets such as materials and ScriptableObjects.
            var go = c != null ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>();
            var clone = Engine.Clone(go, parent, map);
            return (T)(c != null ? map[c] : clone);
        }
        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] Transform m_transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            m_transform = (Transform)Engine.RawAdd(this, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.objects.Add(this);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            m_activeSelf = false;
            m_transform = (Transform)Engine.RawAdd(this, transformType);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Engine.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Engine.RawAdd(this, type);
            Engine.InitFields(c);
            if (activeInHierarchy) Engine.Enable(c);
            return c;
        }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.m_destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }
        /// <summary>
        /// Inactive objects are searched too; Unity's GetComponentInParent skips components on
        /// inactive objects unless includeInactive is passed.
        /// </summary>
        public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default(T); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;
        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        public bool CompareTag(string t) { return m_go.tag == t; }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return m_go.GetComponent(t); }
        public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
        internal virtual void OnActiveChanged(bool on) { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.m_awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started;
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) co.Stop(); }
        public void StopAllCoroutines() { foreach (var co in Engine.coroutines.Where(c => c.owner == this).ToList()) co.Stop(); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int readyFrame;
        internal float resumeAt;
        internal Coroutine child;
        internal void Stop() { done = true; Engine.coroutines.Remove(this); }
    }

    /// <summary>
    /// The host's part of the engine: the frame loop, the object registry and the per-run state.
    /// </summary>
    public static class Engine
    {
        public const float fixedStep = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static double fixedAccum;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string guiClick;
        /// <summary>Tests set this so that an exception in a script fails them instead of being logged.</summary>
        public static bool rethrow;

        /// <summary>Destroys every object and forgets the per-run state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.m_destroyed = true; foreach (var c in go.components) c.m_destroyed = true; }
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear();
            fixedAccum = 0; guiClick = null;
            Time.time = 0; Time.frameCount = 0;
            Physics2D.contacts.Clear();
            Resources.registry.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>Runs one frame of dt seconds: fixed steps with physics, Update, coroutines, animators, LateUpdate, OnGUI, end of frame.</summary>
        public static void Frame(float dt = 1 / 60f)
        {
            Time.frameCount++;
            Time.time += dt;
            fixedAccum += dt;
            // A long frame runs all its fixed steps, however many; Unity caps the time a frame may
            // feed them at Time.maximumDeltaTime.
            while (fixedAccum >= fixedStep - 1e-6)
            {
                fixedAccum -= fixedStep;
                Time.deltaTime = fixedStep;
                RunStarts();
                // Time.time here is already the frame's end time; in Unity, Time.time read in
                // FixedUpdate gives Time.fixedTime, the time of that fixed step.
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = dt;
            RunStarts();
            Broadcast("Update");
            RunCoroutines(false);
            foreach (var a in Active<Animator>()) if (a.enabled) a.Step(dt);
            Broadcast("LateUpdate");
            // OnGUI is sent once a frame; Unity sends it at least twice, for a layout and a
            // repaint event, plus once per input event.
            Broadcast("OnGUI");
            guiClick = null;
            RunCoroutines(true);
            // Objects are destroyed after the end-of-frame coroutines have run; Unity destroys
            // them right after the update loop, before rendering and so before WaitForEndOfFrame
            // resumes.
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Clicks a GUILayout.Button with this label in the next frame's OnGUI.</summary>
        public static void ClickGUI(string label) { guiClick = label; }

        /// <summary>Every live component of type T on an active object, in creation order.</summary>
        public static List<T> Active<T>() where T : class
        {
            var list = new List<T>();
            foreach (var go in objects.ToArray())
                if (!go.m_destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) { var t = c as T; if (t != null && !c.m_destroyed) list.Add(t); }
            return list;
        }

        /// <summary>Every live object, active or not.</summary>
        public static IEnumerable<GameObject> All { get { return objects.Where(o => !o.m_destroyed); } }

        static void RunStarts()
        {
            foreach (var mb in Active<MonoBehaviour>())
                if (mb.enabled && mb.m_awoken && !mb.m_started && mb.gameObject.activeInHierarchy)
                {
                    mb.m_started = true;
                    var r = Send(mb, "Start") as IEnumerator;
                    if (r != null) mb.StartCoroutine(r);
                }
        }

        static void Broadcast(string msg)
        {
            foreach (var mb in Active<MonoBehaviour>())
                if (mb.enabled && mb.m_started && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Send(mb, msg);
        }

        static MethodInfo Find(Type type, string msg)
        {
            string key = type.FullName + ":" + msg;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == msg);
            return methods[key] = m;
        }

        /// <summary>Calls the message on the component if its type has it, as Unity does, private or not.</summary>
        public static object Send(Component c, string msg, params object[] args)
        {
            var m = Find(c.GetType(), msg);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                if (rethrow) throw e.InnerException;
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends the message to every behaviour on the object, as GameObject.SendMessage does.</summary>
        public static void SendMessage(GameObject go, string msg, params object[] args)
        {
            // A message that no behaviour takes is dropped silently; Unity's SendMessage by
            // default requires a receiver and logs an error without one.
            foreach (var mb in go.GetComponents<MonoBehaviour>()) Send(mb, msg, args);
        }

        internal static Component RawAdd(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = go;
            go.components.Add(c);
            return c;
        }

        internal static void Enable(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) { c.OnActiveChanged(true); return; }
            if (!mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) { c.OnActiveChanged(false); return; }
            if (mb.m_awoken && mb.enabled) Send(mb, "OnDisable");
            foreach (var co in coroutines.Where(x => x.owner == mb).ToList()) co.Stop();
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.components.ToArray())
            {
                if (go.activeInHierarchy != on) return;
                if (!c.m_destroyed) { if (on) Enable(c); else Disable(c); }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.m_activeSelf) Propagate(child.gameObject, on);
        }

        internal static void Walk(GameObject go, Action<GameObject> f)
        {
            f(go);
            foreach (var child in go.transform.children.ToArray()) Walk(child.gameObject, f);
        }

        static void EndOfFrame()
        {
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in queue)
            {
                if (o.m_destroyed) continue;
                var go = o as GameObject;
                if (go != null)
                {
                    if (go.activeInHierarchy) { go.m_activeSelf = false; Propagate(go, false); }
                    go.transform.SetParent(null, false);
                    Walk(go, g => { g.m_destroyed = true; objects.Remove(g); foreach (var c in g.components) Destroyed(c); });
                }
                else if (o is Component c)
                {
                    if (c.gameObject.activeInHierarchy) Disable(c);
                    Destroyed(c);
                    c.gameObject.components.Remove(c);
                }
                else o.m_destroyed = true;
            }
        }

        /// <summary>Marks the component destroyed, first sending OnDestroy to a behaviour that woke.</summary>
        static void Destroyed(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && mb.m_awoken && !mb.m_destroyed) Send(mb, "OnDestroy");
            c.m_destroyed = true;
        }

        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                co.Stop();
                if (rethrow) throw;
                Debug.LogError(e);
                return;
            }
            if (!more) { co.Stop(); return; }
            var y = co.routine.Current;
            co.endOfFrame = y is WaitForEndOfFrame;
            co.readyFrame = Time.frameCount + (co.endOfFrame ? 0 : 1);
            co.resumeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
            co.child = y as Coroutine ?? (y is IEnumerator ? co.owner.StartCoroutine((IEnumerator)y) : null);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame || co.readyFrame > Time.frameCount) continue;
                if (co.owner.m_destroyed || !co.owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
                if (Time.time < co.resumeAt || (co.child != null && !co.child.done)) continue;
                Advance(co);
            }
        }

        /// <summary>Unity's serializer never leaves an event, array, list, string or serializable class field null.</summary>
        internal static void InitFields(object o)
        {
            foreach (var f in SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null))
                    f.SetValue(o, Activator.CreateInstance(t));
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.FieldType.Name.StartsWith("Dictionary"))
                        yield return f;
        }

        internal static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                var from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                foreach (var f in SerializedFields(from.GetType())) f.SetValue(pair.Value, Copy(f.GetValue(from), map));
            }
            root.transform.SetParent(parent, false);
            Walk(root, g => g.m_activeSelf = ((GameObject)map.First(p => ReferenceEquals(p.Value, g)).Key).m_activeSelf);
            if (root.activeInHierarchy) Propagate(root, true);
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocal(src.transform);
            foreach (var c in src.components)
                if (!(c is Transform) && !c.m_destroyed) map[c] = RawAdd(go, c.GetType());
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        internal static object Copy(object v, Dictionary<object, object> map)
        {
            // A struct is copied as it stands, so an Object reference inside a serializable struct
            // keeps pointing at the original; Unity remaps it to the clone like any other
            // serialized reference.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            var d = v as Delegate;
            if (d != null) return d.Target != null && map.TryGetValue(d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d;
            var a = v as Array;
            if (a != null)
            {
                var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), map), i);
                return b;
            }
            var list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) l.Add(Copy(x, map));
                return l;
            }
            // An object of a class without [Serializable] is shared by source and clone; Unity
            // does not serialize such a field, so the clone keeps its field initializer's value.
            if (!v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            var o = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(v.GetType());
            for (var t = v.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(o, Copy(f.GetValue(v), map));
            return o;
        }
    }
}
