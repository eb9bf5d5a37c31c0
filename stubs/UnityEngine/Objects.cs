// Stand-in for the Unity engine: objects, components, the life cycle, messages, Instantiate, the frame loop and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public class Object
    {
        internal string m_Name;
        internal bool m_Destroyed;
        internal int m_Id = ++Engine.s_NextId;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return m_Id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        internal Object CloneRaw() { return (Object)MemberwiseClone(); }

        // At once: the object (and its hierarchy) reads as null from here on; loops of the engine skip it.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            // No OnDisable or OnDestroy is sent to the scripts of a destroyed object in this stub,
            // unlike Unity, which calls them and also holds the destruction off until the end of
            // the current frame.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) { c.m_Destroyed = true; c.gameObject.m_Components.Remove(c); }
            else obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // Called on a child object, this stub keeps that child's whole root hierarchy across
            // scene loads, unlike Unity, which acts only on root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.m_Keep = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.m_Destroyed || go.m_Prefab || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true, m_Keep, m_Prefab;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_Name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.s_Objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_Active) return false; return true; }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            // Only Awake runs here, and only once, on first activation; this stub sends no
            // OnEnable or OnDisable when SetActive is called, unlike Unity.
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type) || typeof(UIBehaviour).IsAssignableFrom(type)
                || type == typeof(Canvas) || type == typeof(CanvasGroup)) ToRect();
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            // Unity runs Awake and OnEnable before AddComponent returns; here Awake is put off
            // until the scene is built when a script is added during a scene build, and OnEnable
            // is never called.
            if (c is MonoBehaviour b) Engine.Added(b);
            return c;
        }

        // UI objects carry a RectTransform: the plain Transform is swapped for one with the same place and family.
        void ToRect()
        {
            if (m_Transform is RectTransform) return;
            Transform old = m_Transform;
            RectTransform r = new RectTransform();
            r.m_GameObject = this;
            r.m_LocalPosition = old.m_LocalPosition; r.m_LocalRotation = old.m_LocalRotation; r.m_LocalScale = old.m_LocalScale;
            r.m_Parent = old.m_Parent; r.m_Children = old.m_Children;
            foreach (Transform ch in r.m_Children) ch.m_Parent = r;
            if (r.m_Parent != null) r.m_Parent.m_Children[r.m_Parent.m_Children.IndexOf(old)] = r;
            m_Components[0] = r; m_Transform = r; old.m_Destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components) if (c is T t) list.Add(t);
            foreach (Transform ch in go.m_Transform.m_Children.ToArray()) Collect(ch.m_GameObject, inactive, list);
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<Renderer>().size = type == PrimitiveType.Plane ? new Vector3(10, 0, 10) : Vector3.one;
            // Every primitive but the sphere gets a BoxCollider sized like its renderer in this
            // stub, unlike Unity, which gives capsules and cylinders a CapsuleCollider, gives
            // planes and quads a MeshCollider, and makes capsules and cylinders two units tall.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else go.AddComponent<BoxCollider>().size = go.GetComponent<Renderer>().size;
            return go;
        }

        internal void DestroyTree()
        {
            if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
            MarkDestroyed();
        }
        void MarkDestroyed()
        {
            m_Destroyed = true;
            foreach (Component c in m_Components) c.m_Destroyed = true;
            foreach (Transform ch in m_Transform.m_Children) ch.m_GameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so changing it sends no OnEnable or OnDisable, unlike
        /// Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;
        public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.Invocation(this, methodName, Time.time + time)); }
    }

    /// <summary>The stand-in's face to the host and the tests: scenes, frames, prefabs, resources, input and output.</summary>
    public static class Engine
    {
        internal sealed class Invocation
        {
            public MonoBehaviour target; public string method; public float time;
            public Invocation(MonoBehaviour t, string m, float at) { target = t; method = m; time = at; }
        }

        internal static int s_NextId;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        internal static AsyncOperation s_Async;
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static List<MonoBehaviour> s_Pending;   // set while a scene builds: the Awakes to run once it is built

        public static float FrameTime = 1f / 30f;
        public static Action<string> Output = Console.WriteLine;
        public static string[] LayerNames = DefaultLayers();
        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        static string[] DefaultLayers()
        {
            string[] names = new string[32];
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            return names;
        }

        public static IEnumerable<GameObject> Objects { get { return s_Objects.Where(o => !o.m_Destroyed && !o.m_Prefab).ToArray(); } }
        internal static IEnumerable<GameObject> Live()
        {
            return s_Objects.Where(o => !o.m_Destroyed && !o.m_Prefab && o.activeInHierarchy).ToArray();
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) go.DestroyTree();
            s_Objects.Clear(); s_Behaviours.Clear(); s_Scenes.Clear(); s_Resources.Clear(); s_Invokes.Clear();
            Resources.s_Cache.Clear(); Physics.s_Overlaps.Clear();
            s_Async = null; s_Pending = null; CurrentScene = null; QuitRequested = false;
            Time.time = 0; Input.Clear(); Input.mousePosition = Vector3.zero;
            LayerNames = DefaultLayers();
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { s_Resources[path] = asset; }

        public static GameObject MakePrefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, true);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.m_Prefab = true;
            return go;
        }

        public static void Tap(Vector2 screen) { Input.Tap(screen); }
        public static void PressKey(KeyCode key) { Input.s_Keys.Add(key); }
        public static void Drag(GameObject go, float screenX)
        {
            Input.mousePosition = new Vector3(screenX, Input.mousePosition.y, Input.mousePosition.z);
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null) return;
            foreach (EventTriggerType type in new[] { EventTriggerType.Drag, EventTriggerType.EndDrag })
                foreach (EventTrigger.Entry e in trigger.triggers.ToArray())
                    if (e.eventID == type && e.callback != null) e.callback.Invoke(new BaseEventData());
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            if (s_Async != null && s_Async.allowSceneActivation)
            {
                AsyncOperation op = s_Async;
                Load(op.m_Scene);
                op.progress = 1f; op.isDone = true;
            }
            // Each frame calls only Start and Update; this stub has no FixedUpdate, LateUpdate,
            // OnEnable, OnDisable or OnDestroy, which Unity calls.
            MonoBehaviour[] list = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in list)
                if (b.m_Awoken && !b.m_Started && Runs(b)) { b.m_Started = true; CallLife(b, "Start"); }
            foreach (MonoBehaviour b in list)
                if (b.m_Started && Runs(b)) CallLife(b, "Update");
            RunInvokes();
            foreach (GameObject go in Live())
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Animator a && !a.m_Destroyed && a.enabled && go.activeInHierarchy) a.Advance(Time.deltaTime);
            Physics.CheckTriggers();
            Time.time += FrameTime;
            Input.Clear();
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Invokes.RemoveAll(i => i.target.m_Destroyed);
        }

        static bool Runs(MonoBehaviour b) { return !b.m_Destroyed && b.enabled && !b.m_GameObject.m_Prefab && b.m_GameObject.activeInHierarchy; }

        static void RunInvokes()
        {
            Invocation[] due = s_Invokes.Where(i => i.time <= Time.time + 1e-4f).OrderBy(i => i.time).ToArray();
            foreach (Invocation i in due)
            {
                s_Invokes.Remove(i);
                if (i.target.m_Destroyed) continue;
                MethodInfo m = Find(i.target.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.target, m, null);
            }
        }

        // ---- scenes ----
        internal static void Load(string name)
        {
            Action build;
            if (!s_Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_Async = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_Prefab && !go.m_Keep && go.transform.parent == null) go.DestroyTree();
            CurrentScene = name;
            Output("Scene: " + name);
            List<MonoBehaviour> pending = s_Pending = new List<MonoBehaviour>();
            try { build(); }
            finally { s_Pending = null; }
            foreach (MonoBehaviour b in pending)
                if (!b.m_Destroyed && !b.m_Awoken && !b.m_GameObject.m_Prefab && b.m_GameObject.activeInHierarchy) Awake(b);
        }

        // ---- life cycle ----
        internal static void Added(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
            if (!b.m_GameObject.m_Prefab && b.m_GameObject.activeInHierarchy) WakeOne(b);
        }

        static void WakeOne(MonoBehaviour b)
        {
            if (b.m_Awoken) return;
            if (s_Pending != null) { if (!s_Pending.Contains(b)) s_Pending.Add(b); }
            else Awake(b);
        }

        internal static void Wake(GameObject go)
        {
            if (go.m_Prefab || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour b && !b.m_Destroyed) WakeOne(b);
            foreach (Transform ch in go.transform.m_Children.ToArray()) Wake(ch.m_GameObject);
        }

        static void Awake(MonoBehaviour b) { b.m_Awoken = true; CallLife(b, "Awake"); }

        static void CallLife(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m != null) Call(b, m, null);
        }

        // The parameterless method of that name, public or not, declared on the script or a base script.
        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            return s_Methods[key] = found;
        }

        static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Output("Exception: " + e.InnerException); }
        }

        // ---- messages ----
        internal static bool Send(GameObject go, string method, object value, bool hasValue, bool require)
        {
            bool found = false;
            if (go && go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                    MethodInfo none = null, one = null; object arg = null;
                    for (Type t = c.GetType(); one == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name != method) continue;
                            ParameterInfo[] ps = m.GetParameters();
                            if (ps.Length == 0) { if (none == null) none = m; }
                            else if (ps.Length == 1 && hasValue && one == null && Convert(value, ps[0].ParameterType, out arg)) one = m;
                        }
                    if (one != null) { found = true; Call(c, one, new[] { arg }); }
                    else if (none != null) { found = true; Call(c, none, null); }
                }
            }
            if (!found && require) Debug.LogError("SendMessage " + method + " has no receiver!");
            return found;
        }

        static bool Convert(object v, Type p, out object r)
        {
            r = v;
            if (v == null) return !p.IsValueType;
            if (p.IsInstanceOfType(v)) return true;
            if (p.IsEnum && (v is int || v is Enum)) { r = Enum.ToObject(p, System.Convert.ToInt64(v)); return true; }
            if (p == typeof(int) && v is Enum) { r = System.Convert.ToInt32(v); return true; }
            return false;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original)
        {
            GameObject root = original is Component oc ? oc.gameObject : original as GameObject;
            if (root == null)
            {
                Object copy = original.CloneRaw();
                copy.m_Id = ++s_NextId; copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            CloneTree(root, map, made);
            foreach (object c in map.Values.ToArray()) FixFields(c, map);
            GameObject top = (GameObject)map[root];
            top.m_Name = root.m_Name + "(Clone)";
            top.m_Transform.m_Parent = null;
            top.m_Transform.m_LocalPosition = root.transform.position;
            top.m_Transform.m_LocalRotation = root.transform.rotation;
            foreach (GameObject go in made)
            {
                go.m_Prefab = go.m_Keep = go.m_Destroyed = false; go.m_Id = ++s_NextId;
                s_Objects.Add(go);
                foreach (Component c in go.m_Components)
                {
                    c.m_Id = ++s_NextId; c.m_Destroyed = false;
                    if (c is MonoBehaviour b) { b.m_Awoken = b.m_Started = false; s_Behaviours.Add(b); }
                }
            }
            foreach (GameObject go in made)
                if (go.activeInHierarchy) foreach (Component c in go.m_Components) if (c is MonoBehaviour b) WakeOne(b);
            return (Object)map[original];
        }

        static void CloneTree(GameObject go, Dictionary<object, object> map, List<GameObject> made)
        {
            map[go] = go.CloneRaw();
            made.Add((GameObject)map[go]);
            foreach (Component c in go.m_Components) map[c] = c.CloneRaw();
            foreach (Transform ch in go.m_Transform.m_Children) CloneTree(ch.m_GameObject, map, made);
        }

        static void FixFields(object obj, Dictionary<object, object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(obj), nv = CopyValue(v, map);
                    if (!ReferenceEquals(v, nv) || f.FieldType.IsValueType && !f.FieldType.IsPrimitive) f.SetValue(obj, nv);
                }
        }

        // References into the copied hierarchy point at the copies, outside ones stay; arrays, lists and structs are copied
        // through; an event starts empty.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (map.TryGetValue(v, out m)) return m;
            Type t = v.GetType();
            // Listeners set up in the inspector are dropped as well, unlike Unity's Instantiate,
            // which copies serialized UnityEvents along with their persistent listeners.
            if (v is UnityEventBase) return Activator.CreateInstance(t, true);
            if (t.IsPrimitive || t.IsEnum || v is string || v is Object || v is Delegate) return v;
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            if (t.IsValueType) FixFields(v, map);   // v is already a boxed copy
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The old scene is torn down and the new one built before this call returns, unlike Unity,
        /// where LoadScene completes on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.Load(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation(sceneName);
            Engine.s_Async = op;
            return op;
        }
    }
}

namespace UnityEngine
{
    /// <summary>An async scene load: loaded at once (progress 0.9), built on the frame after allowSceneActivation is set.</summary>
    public class AsyncOperation
    {
        internal readonly string m_Scene;
        internal AsyncOperation(string scene) { m_Scene = scene; }
        public float progress { get; internal set; } = 0.9f;
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
