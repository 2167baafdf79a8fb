// Stand-in for the Unity engine (namespaces UnityEngine, UnityEngine.Events and
// UnityEngine.SceneManagement), which cannot run here. It holds only the members that the game's
// scripts, the outside code in stubs/ and the start (example/) call, and keeps the engine rules the
// scripts rely on: Awake at first activation, Start before the first Update, serialized fields never
// null, Instantiate clones a whole object, scene loads at the end of the frame, destroyed objects
// equal null, scaled and unscaled time, PlayerPrefs kept in a file. It renders, simulates and plays
// nothing. The class Engine is the host's side: the scene list, a frame step and a click.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
#pragma warning disable 660, 661 // equality stays by reference; only a destroyed object also equals null
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, t => { t.position = position; t.rotation = rotation; });

        static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            bool building = Engine.building;
            Engine.building = true;
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Engine.CopyFields(pair.Key, pair.Value, map);
            Engine.building = building;
            copy.name = source.name + "(Clone)";
            copy.transform.parent = parent;
            place?.Invoke(copy.transform);
            Engine.Awaken(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.components.Select(c => c.GetType()).ToArray());
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            for (int i = 0; i < source.components.Count; i++)
                map[source.components[i]] = copy.components[i];
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// Destroys at once: it calls OnDestroy and marks the object destroyed before returning.
        /// Unity waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o)
                return;
            if (o is Component c && !(o is Transform))
            {
                c.gameObject.components.Remove(c);
                Engine.Kill(c);
                return;
            }
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            foreach (Transform child in go.transform)
                Destroy(child.gameObject);
            go.transform.parent = null;
            foreach (var component in go.components)
                Engine.Kill(component);
            go.destroyed = true;
            Engine.objects.Remove(go);
        }

        public static T FindObjectOfType<T>() where T : Object
            => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (!types.Any(t => typeof(Transform).IsAssignableFrom(t)))
                Attach(typeof(Transform));
            foreach (var type in types.OrderBy(t => !typeof(Transform).IsAssignableFrom(t)))
                Attach(type);
            Engine.Awaken(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends Awake only to behaviours not yet awoken. No OnEnable or OnDisable is ever sent,
        /// unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches inactive children too. Unity's overload without includeInactive skips inactive
        /// objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Tree().OfType<T>().FirstOrDefault();
        internal IEnumerable<Component> Tree() => components.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = Attach(type);
            Engine.Awaken(this);
            return component;
        }

        Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.FillSerialized(component);
            return component;
        }

        /// <summary>
        /// Matches the whole name only. Unity also takes a path through the hierarchy separated by
        /// '/'.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Has no enabled flag, so every behaviour on an active object gets Start and Update. Unity
    /// skips disabled ones.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class ScriptableObject : Object { }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Position and rotation are stored per object, with no local space: moving a parent leaves
        /// its children in place. In Unity, children move with their parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Gives the first active camera of any tag. Unity gives the first enabled one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Plays nothing: isPlaying stays true until Stop. In Unity it also ends when a clip that
        /// does not loop finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
        public Rect textureRect { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 left => new Vector3(-1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
        /// <summary>
        /// Prints x and y only, with up to two decimals. Unity prints all three components.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// Keeps the angles exactly as given, so Euler(0, 0, -90) reads back -90. Unity's
        /// eulerAngles wraps them into 0 to 360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>There is no pointer here: clicks come whole from Engine.Click, so it stays put.</summary>
        public static Vector3 mousePosition { get; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Stand-in's own: set by Quit, so the host ends its run.</summary>
        public static bool isQuitting { get; private set; }
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        public static void Quit()
        {
            PlayerPrefs.Save();
            isQuitting = true;
        }
    }

    /// <summary>Keeps its values in the file at path, read at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            /// <summary>
            /// Each type has its own table, so one key can hold an int, a float and a string at
            /// once. In Unity a key holds one value, and setting it with another type replaces it.
            /// </summary>
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        public static string path = "playerprefs.json";
        static Store store;
        static Store Values => store ??= File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values.ints[key] = value;
        public static void SetFloat(string key, float value) => Values.floats[key] = value;
        public static void SetString(string key, string value) => Values.strings[key] = value;
        public static void DeleteAll() => store = new Store();
        public static void Save() => File.WriteAllText(path, JsonConvert.SerializeObject(Values));
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Coroutine { }

    /// <summary>The host's side of the engine: the scene list, a frame step and a click.</summary>
    public static class Engine
    {
        static (string name, Action build)[] scenes = { };
        static string pending;
        static Scene active;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scenes in build order; each builds its objects as its scene file would hold them.</summary>
        public static void SetScenes(params (string name, Action build)[] list) => scenes = list;

        /// <summary>The objects of the loaded scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToList();

        internal static void LoadScene(string name) => pending = name;
        internal static Scene ActiveScene => active;

        /// <summary>Runs one frame of the given length; a scene load asked for in it happens at its end.</summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            StartAll();
            // Sends only Update each frame. Unity also sends FixedUpdate and LateUpdate.
            foreach (var b in Behaviours())
                if (b.started && b && b.gameObject.activeInHierarchy)
                    Send(b, "Update");
            if (pending == null)
                return;
            int index = Array.FindIndex(scenes, s => s.name == pending);
            pending = null;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList())
                Object.Destroy(o);
            active = new Scene { buildIndex = index, name = scenes[index].name };
            building = true;
            scenes[index].build();
            building = false;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList())
                Awaken(o);
            StartAll();
        }

        /// <summary>A press and release of the mouse on the object.</summary>
        public static void Click(GameObject target)
        {
            // Sends to every component, whether or not the object is active or has a collider.
            // Unity needs an active object with a collider and also sends OnMouseUpAsButton.
            foreach (var c in target.components.ToList())
                Send(c, "OnMouseDown");
            foreach (var c in target.components.ToList())
                Send(c, "OnMouseUp");
        }

        /// <summary>Takes an object out of the scene into the assets, as a prefab.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            prefab.asset = true;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform)
                MakePrefab(child.gameObject);
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void StartAll()
        {
            foreach (var b in Behaviours())
                if (!b.started && b && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        internal static void Awaken(GameObject go)
        {
            if (building || go.asset || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Transform child in go.transform)
                Awaken(child.gameObject);
        }

        internal static void Kill(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
                Send(b, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>Calls a message method (Awake, Start, Update, ...) of any access; an error in it is logged.</summary>
        static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = key.Item1; method == null && t != typeof(Component); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsSerializableClass(Type t) => t.IsClass && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>As Unity's serializer does: serialized lists, arrays, strings and [Serializable] classes are never null.</summary>
        internal static void FillSerialized(object target)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    continue;
                Type t = f.FieldType;
                object value = t == typeof(string) ? ""
                    : t.IsArray && t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || IsSerializableClass(t) ? Activator.CreateInstance(t)
                    : null;
                if (value != null && IsSerializableClass(t))
                    FillSerialized(value);
                f.SetValue(target, value);
            }
        }

        /// <summary>Copies every field into the clone: lists and arrays into new containers, [Serializable]
        /// classes deeply, references to objects inside the cloned tree pointed at their clones.</summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Copies private and [NonSerialized] fields as well. Unity's Instantiate copies only
            // serialized fields and leaves the others at their initial values.
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case Array a when a.Rank == 1:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when !(l is Array):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l)
                        list.Add(CopyValue(item, map));
                    return list;
                case object v when IsSerializableClass(v.GetType()):
                    var copy = Activator.CreateInstance(v.GetType());
                    CopyFields(v, copy, map);
                    return copy;
                default:
                    return value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame; code after it still runs in the old scene.</summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(name);
        public static Scene GetActiveScene() => Engine.ActiveScene;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        protected List<TAction> calls = new List<TAction>();
        public void AddListener(TAction call) => calls.Add(call);
        public void RemoveListener(TAction call) => calls.Remove(call);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}
