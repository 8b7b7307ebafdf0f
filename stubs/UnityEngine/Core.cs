// Stand-in for Unity's object model, components and life cycle (not Unity): only what the game's
// scripts and the host use, with Unity's rules where the scripts' results depend on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name here, while Unity's Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject copy = Engine.Copy(source, position, rotation);
            return original is Component ? (T)(Object)copy.GetComponent(original.GetType()) : (T)(Object)copy;
        }

        public static void Destroy(Object o) { if (!IsNull(o)) Engine.toDestroy.Add(o); }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene;
        bool activeSelf = true;
        public string tag = "Untagged";
        public int layer;

        /// <summary>
        /// A GameObject made without a name is called GameObject in this stub; Unity's
        /// parameterless constructor names it New Game Object.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            inScene = true;
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active
        {
            get => activeSelf;
            set
            {
                if (activeSelf == value) return;
                bool was = activeInHierarchy;
                activeSelf = value;
                if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
            }
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Engine.Hierarchy(this).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && inScene && activeInHierarchy && !Engine.building) { Engine.Send(b, "Awake"); Engine.Send(b, "OnEnable"); }
        }

        /// <summary>
        /// Nothing is logged when no script has the method, unlike Unity's default
        /// SendMessageOptions.RequireReceiver, which logs an error.
        /// </summary>
        public void SendMessage(string method, object arg = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Engine.Send(b, method, arg);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that was never defined just finds nothing in this stub, whereas Unity throws for a
        /// tag missing from the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string method, object arg = null) => gameObject.SendMessage(method, arg);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.inScene && gameObject.activeInHierarchy && !Engine.building)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Send(this, method));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentT;
            // Keeps world position and rotation across the change but leaves localScale as it was;
            // Unity also adjusts the local scale to keep the world scale.
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
                position = p; rotation = r;
            }
        }
        public Transform root => parentT == null ? this : parentT.root;
        public Transform GetChild(int i) => children[i];

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 d) => position += rotation * d;
    }

    /// <summary>The frame loop, scene bookkeeping and message sending behind the stand-in.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static bool building;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        public static List<string> sounds = new List<string>();
        public static List<string> log = new List<string>();
        public static bool quit;
        static float fixedAccumulator;

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.inScene && !g.destroyed).ToList();
        public static IEnumerable<GameObject> Hierarchy(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => Hierarchy(c.gameObject)));

        /// <summary>Forgets every object and all engine state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            objects.Clear(); toDestroy.Clear(); routines.Clear(); sounds.Clear(); log.Clear();
            pendingScene = null; quit = false; building = false; fixedAccumulator = 0;
            Time.time = 0; Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
            AudioListener.pause = false; AudioListener.volume = 1;
            Input.Reset(); Physics.Reset();
        }

        /// <summary>Keeps an object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (var o in Hierarchy(g)) o.inScene = false;
            return g;
        }

        /// <summary>Registers a scene under a name; the action builds its objects.</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            pendingScene = name;
        }

        /// <summary>Loads a registered scene now: the old scene's objects go, the new ones are built.</summary>
        public static void LoadNow(string name)
        {
            foreach (var g in objects.ToList()) if (g.inScene && !g.destroyed) Kill(g, false);
            objects.RemoveAll(g => g.destroyed);
            routines.Clear();
            Physics.Reset();
            Application.loadedLevelName = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            Wake(SceneObjects());
        }

        /// <summary>Sends Awake, then OnEnable, to the enabled scripts of the active objects that a build or copy made.</summary>
        static void Wake(IEnumerable<GameObject> made)
        {
            var scripts = made.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in scripts) Send(b, "Awake");
            foreach (var b in scripts) Send(b, "OnEnable");
        }

        /// <summary>The project's script execution order: types listed run before (below 0) or after the rest.</summary>
        public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

        static IEnumerable<Behaviour> Live() => SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed)
            .OrderBy(b => executionOrder.TryGetValue(b.GetType(), out int o) ? o : 0).ToList();

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
            foreach (var b in Live()) if (!b.started && b.gameObject.activeInHierarchy && b.enabled && !b.destroyed) { b.started = true; Send(b, "Start"); }
            Time.frameDelta = Time.unscaledDeltaTime * Time.timeScale;
            fixedAccumulator += Time.frameDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    foreach (var b in Live()) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, "FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally { Time.inFixed = false; }
            }
            Time.time += Time.frameDelta;
            foreach (var b in Live()) if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "Update");
            foreach (var r in routines.ToList()) if (!r.done && Time.time >= r.resumeAt - 1e-5f) Advance(r);
            routines.RemoveAll(r => r.done);
            // No LateUpdate is sent anywhere in this frame, unlike Unity, which calls it on
            // enabled scripts after Update and the coroutines.
            foreach (var b in Live()) if (b is Animator a) a.Tick(); else if (b is AI.NavMeshAgent n) n.Tick();
            FlushDestroy();
            Input.EndFrame();
        }

        /// <summary>
        /// Destroyed scripts get OnDisable but never OnDestroy in this stub, while Unity also sends
        /// OnDestroy.
        /// </summary>
        internal static void FlushDestroy()
        {
            var list = toDestroy.ToList();
            toDestroy.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject g) Kill(g, true);
                else if (o is Component c)
                {
                    if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    routines.RemoveAll(r => r.owner == c);
                }
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void Kill(GameObject g, bool detach)
        {
            foreach (var o in Hierarchy(g).ToList())
            {
                if (o.activeInHierarchy) foreach (var b in o.components.OfType<Behaviour>().ToList()) if (b.enabled) Send(b, "OnDisable");
                foreach (var c in o.components) c.destroyed = true;
                o.destroyed = true;
            }
            if (detach && g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (!g.inScene || building) return;
            foreach (var o in Hierarchy(g).ToList())
            {
                if (o != g && !o.active) continue;
                foreach (var b in o.components.OfType<Behaviour>().ToList())
                    if (b.enabled) Send(b, nowActive ? "OnEnable" : "OnDisable");
            }
            if (!nowActive) routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a method by name, of any visibility, as Unity's messages do.</summary>
        public static object Send(Component target, string method, object arg = null)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == method && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) };
            object result = Invoke(target, m, args);
            if (result is IEnumerator routine && method == "Start" && m.ReturnType == typeof(IEnumerator))
                StartRoutine((MonoBehaviour)target, routine);
            return result;
        }

        /// <summary>Calls a script's method; an exception is logged and the game goes on, as in Unity.</summary>
        public static object Invoke(Component target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        static void LogException(Exception e) =>
            log.Add(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        static object ConvertArg(object arg, Type t)
        {
            if (arg == null || t.IsInstanceOfType(arg)) return arg;
            if (arg is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
            return Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            // On an inactive object the routine is dropped without a message, while Unity logs an
            // error that the coroutine couldn't be started.
            if (routine == null || !owner.gameObject.activeInHierarchy) { r.done = true; return r; }
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); r.done = true; return; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                // Any yielded value other than an IEnumerator or WaitForSeconds, a Coroutine
                // included, resumes on the next frame; Unity waits for a yielded Coroutine to
                // finish.
                r.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-4f;
                return;
            }
            r.done = true;
        }

        internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            bool was = building;
            building = true;
            GameObject root;
            try
            {
                root = Clone(source, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            finally { building = was; }
            root.name = source.name + "(Clone)";
            if (!building) Wake(Hierarchy(root));
            return root;
        }

        static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
            g.active = s.active;
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            if (parent != null) { g.transform.parent = parent; g.transform.localPosition = s.transform.localPosition; g.transform.localRotation = s.transform.localRotation; }
            foreach (var c in s.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.transform.children.ToList()) Clone(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !f.IsPublic && t != typeof(Behaviour)) continue;
                    if (f.IsInitOnly || f.Name == "started" || f.Name == "children" || f.Name == "parentT") continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a && a.GetType().GetElementType() is Type et && typeof(Object).IsAssignableFrom(et))
            {
                var copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) copy.Add(Remap(x, map));
                return copy;
            }
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    /// <summary>
    /// The bounds are discarded here, while Unity's RangeAttribute keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Class)] public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Stand-in for Unity's scene handle; the scripts only name it.</summary>
    public struct Scene { }
}
