// Stand-in for the Unity engine: the members of UnityEngine (and its UI, Events, EventSystems,
// SocialPlatforms and SceneManagement namespaces) that the scripts call, doing their work without a
// renderer, audio or device. Engine, which is not Unity's, plays the player loop for a host or a test.
// Positions add up through the parents without rotation or scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum KeyCode { None = 0, Escape = 27 }
    /// <summary>
    /// Only some of Unity's languages, numbered in a different order, so these members' numeric
    /// values differ from Unity's.
    /// </summary>
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Korean, Russian, Spanish, Unknown }
    public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        internal Object Clone() => (Object)MemberwiseClone();
        public override string ToString() => (this is Component c ? c.gameObject.name : name) + " (" + GetType().Name + ")";

        // Copies the whole object with its children; fields that point into it point into the copy.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = (original as GameObject ?? ((Component)(Object)original).gameObject).Copy(map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => c is not Transform))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            copy.Wake();
            return (T)map[original];
        }

        internal static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is UnityEvent e) return e.Copy(map);
            if (value is not IList list || value is Array) return value;
            var copied = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copied.Add(Remap(item, map));
            return copied;
        }

        /// <summary>
        /// Destruction takes effect at once here and sends no OnDisable or OnDestroy; Unity's
        /// Destroy waits until the end of the current frame and sends both.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c) { c.gameObject.comps.Remove(c); return; }
            var go = (GameObject)o;
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
            go.comps.ForEach(x => x.destroyed = true);
            go.transform.Attach(null);
            Engine.objects.Remove(go);
        }

        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).keep = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> comps = new List<Component>();
        internal bool active = true, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform as its transform, whereas Unity gives a plain
            // Transform to objects that are not UI elements.
            transform = new RectTransform { gameObject = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

        /// <summary>
        /// Deactivating sends nothing, and activating sends only Awake to behaviours not yet
        /// awoken; Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) { active = value; Wake(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            comps.Add(c);
            if (activeInHierarchy) (c as MonoBehaviour)?.Awaken();
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => type == "Transform" ? transform : comps.FirstOrDefault(c => c.GetType().Name == type);

        // By name, or by a path such as "Canvas Up/Coin/Image"; active objects only.
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.activeInHierarchy && ("/" + o.path).EndsWith("/" + name));

        // Awake for every behaviour below that has become active.
        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToList()) b.Awaken();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Wake();
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            // The copy keeps the original's name, whereas Unity's Instantiate appends "(Clone)" to
            // the name of the copied root.
            var copy = new GameObject(name) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            foreach (Component c in comps.Where(c => c is not Transform))
            {
                var n = (Component)c.Clone();
                n.gameObject = copy;
                if (n is MonoBehaviour b) b.awoken = b.started = false;
                copy.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(map).transform.Attach(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            Send("Awake");
        }

        // Awake, Start, Update and OnApplicationQuit are found by name, private or public.
        internal void Send(string message)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try { m?.Invoke(this, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 eulerAngles;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Attach(p);
            if (worldPositionStays) position = world;
            gameObject.Wake();
        }

        internal void Attach(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // One key=value a line in PlayerPrefs.txt in the working directory, read on first use.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> saved;
        static Dictionary<string, string> prefs => saved ??= File.Exists(file)
            ? File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value.ToString();
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public class Camera : Component { public float orthographicSize = 5; }
    public class Canvas : Component { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Animator : Component
    {
        // A list, so that Instantiate gives the copy its own.
        List<string> trueBools = new List<string>();
        /// <summary>
        /// Any name is stored, and no state or animation follows from it; Unity's Animator warns
        /// when its controller has no parameter of that name.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }
        public bool GetBool(string name) => trueBools.Contains(name);
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Audio: " + clip.name);
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => key == Engine.keyDown;
    }

    public static class Application
    {
        /// <summary>
        /// A writable field here; in Unity, systemLanguage is a read-only property taken from the
        /// device.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        /// <summary>
        /// The host loop keeps running: Engine.quit only records the call, and LoadScene resets it,
        /// whereas Unity ends the player.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.objects.SelectMany(o => o.comps).OfType<MonoBehaviour>().ToList()) b.Send("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.quit = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
    }

    // Not Unity's: the player loop, for a host or a test.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, int frame, float at)> routines = new();
        static int frame;
        internal static KeyCode keyDown;
        public static bool quit;

        // The key is down during the next frame only.
        public static void PressKey(KeyCode key) => keyDown = key;

        // Start before a behaviour's first Update, Update on active objects, then the coroutines
        // that are due: after yield return null the next frame, after WaitForSeconds once that
        // much game time has passed.
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started && b))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b && b.gameObject.activeInHierarchy)) b.Send("Update");
            var due = routines.FindAll(r => r.frame < frame && r.at <= Time.time);
            routines.RemoveAll(due.Contains);
            foreach (var r in due) Resume(r.owner, r.routine);
            keyDown = KeyCode.None;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner) return;
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            routines.Add((owner, routine, frame, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // A new scene: every root object not kept by DontDestroyOnLoad is destroyed.
        public static void LoadScene()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Object.Destroy(o);
            quit = false;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { ILocalUser localUser { get; } }
    public interface ILocalUser { void Authenticate(Action<bool> callback); }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This stub has no members, while Unity's SceneManager loads scenes through methods such as
    /// LoadScene.
    /// </summary>
    public static class SceneManager { }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Sprite sprite, overrideSprite; }
    public class Text : Component { public string text; }
    public class CanvasScaler : Component { public Vector2 referenceResolution = new Vector2(800, 600); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(call => call());

        // For Instantiate: a call on an object that was copied goes to the copy.
        internal UnityEvent Copy(Dictionary<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in calls)
                copy.AddListener(call.Target is Object t && map.TryGetValue(t, out object n) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), n, call.Method) : call);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
