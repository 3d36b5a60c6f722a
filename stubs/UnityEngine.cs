// Stand-in for the Unity engine (namespace UnityEngine): a plain runtime with only the members that
// the game's scripts call. Objects, components, the hierarchy, the MonoBehaviour lifecycle, time,
// coroutines, mouse input and Resources work as in Unity; nothing is rendered. The host drives it
// through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once, and a Transform given here is removed like any component.
        /// Unity destroys at the end of the frame and refuses to destroy a Transform.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && c) c.gameObject.Remove(c);
        }

        public static Object FindObjectOfType(Type type) => GameObject.All(false).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public static T[] FindObjectsOfType<T>() => GameObject.All(false).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            this.components.Add(transform);
            Transform.roots.Add(transform);
            foreach (Type type in components) AddComponent(type);
        }

        /// <summary>
        /// Only Awake is raised when activity changes; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Awaken();
        }

        // Awake runs once, when the object first becomes active in the hierarchy.
        internal void Awaken()
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) mb.Awaken();
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeInHierarchy) child.gameObject.Awaken();
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.Defaults(c);
            c.gameObject = this;
            // The name is copied once, so later renames of the object don't reach its components.
            // In Unity a component's name is always its GameObject's name.
            c.name = name;
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Awaken();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Depth first, in sibling order; without includeInactive, inactive objects and what they
        // hold are skipped, as in Unity.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        internal static IEnumerable<GameObject> All(bool includeInactive) => Transform.roots.ToList().SelectMany(r => r.gameObject.Tree(includeInactive));

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => All(false).FirstOrDefault(g => g.tag == tag);

        internal void Remove(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken) mb.Call("OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToList()) if (!(c is Transform)) Remove(c);
            (transform.parent == null ? Transform.roots : transform.parent.children).Remove(transform);
            transform.destroyed = destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        /// <summary>
        /// Inactive objects are searched too. Unity's GetComponentInParent without includeInactive
        /// returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        // Calls a message method such as Start or Update, public or not, as Unity does.
        internal void Call(string method)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(GetType(), method)] = m;
            }
            // An exception from a message method propagates and stops the rest of the frame. Unity
            // logs it and goes on with the other behaviours.
            try { m?.Invoke(this, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            float scaled = Time.time, real = Time.unscaledTime;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a coroutine. Any other yielded
            // value, a Coroutine included, resumes it on the next frame, while Unity waits for a
            // yielded Coroutine to finish.
            c.wait = c.routine.Current switch
            {
                WaitForSeconds w => () => Time.time - scaled >= w.seconds,
                WaitForSecondsRealtime w => () => Time.unscaledTime - real >= w.seconds,
                _ => null,
            };
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
                if (c.frame != Time.frameCount && (c.wait == null || c.wait())) Step(c);
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal Func<bool> wait;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The host's side of the engine: runs frames, sets the mouse, quits.</summary>
    public static class Host
    {
        public const float step = 0.02f;

        public static void Frame()
        {
            Time.Advance(step);
            var behaviours = GameObject.All(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.gameObject.activeInHierarchy && !b.destroyed) { b.started = true; b.Call("Start"); }
            // No LateUpdate pass follows Update, though Unity calls LateUpdate on each enabled
            // behaviour every frame.
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.gameObject.activeInHierarchy && !b.destroyed) b.Call("Update");
            foreach (MonoBehaviour b in behaviours)
                if (b.gameObject.activeInHierarchy && !b.destroyed) b.StepCoroutines();
            Input.wasHeld = Input.held;
        }

        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.held = held;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) b.Call("OnApplicationQuit");
            foreach (Transform root in Transform.roots.ToList()) root.gameObject.DestroyTree();
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
        }
    }

    public static class Input
    {
        internal static bool held, wasHeld;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button (0) is modelled; any other button always reads as not pressed,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// This is fixed at LinuxPlayer, while Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string identifier => "com.DefaultCompany.Game";
        // The environment variable PERSISTENT_DATA_PATH points it elsewhere.
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier);
        /// <summary>
        /// The URL is only printed here; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        // Reads the file of that name, whatever its extension, under the program's Resources folder.
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset;
            if (typeof(T) == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T))) asset = Serialization.Load(typeof(T), File.ReadAllText(file));
            else asset = (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return (T)asset;
        }
    }

    // Unity's serialization: fields that are public or [SerializeField], and their defaults.
    static class Serialization
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) yield return f;
        }

        // A new component's serialized arrays and lists start empty, and a field of a
        // [Serializable] class gets a new instance.
        internal static void Defaults(object o)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null) continue;
                if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    Defaults(value);
                    f.SetValue(o, value);
                }
            }
        }

        internal static Object Load(Type type, string json)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            Defaults(asset);
            JsonConvert.PopulateObject(json, asset, new JsonSerializerSettings { ContractResolver = new FieldResolver() });
            return asset;
        }

        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.Assembly == typeof(Object).Assembly ? base.GetSerializableMembers(type) : Fields(type).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class CreateAssetMenuAttribute : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
