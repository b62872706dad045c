// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI, UnityEngine.Events):
// the object model, the life cycle, the frame loop, values, PlayerPrefs and the platform, as far as the game's
// scripts call them. Engine is the host's side: the build settings' scene list, frames, taps, focus and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the object, its components' fields and its children, at position, into the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.transform.position = position;
            copy.Place();
            Engine.Awake();
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy =>
            inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene) Place();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Awake();
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(behaviour, methodName);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Finds an active object by its path from a root object, such as "Canvas/GDPR/yes".
        /// </summary>
        public static GameObject Find(string name) => Engine.Find(name, true);

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : ""), false) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                // Fields are copied memberwise, so a reference to another object, a list or a
                // UnityEvent is shared with the original. Unity instead copies serialized fields
                // and points references within the cloned hierarchy at the copies.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Place()
        {
            inScene = true;
            Engine.objects.Add(this);
            foreach (Transform child in transform.children)
                child.gameObject.Place();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public void SendMessage(string methodName, SendMessageOptions options) =>
            gameObject.SendMessage(methodName, options);

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Adds parent positions only; parent rotation and scale are not applied as in Unity,
            // so a child of a scaled parent sits at the same offset as under an unscaled one.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>
        /// Keeps the world position, as Unity does.
        /// </summary>
        public void SetParent(Transform value)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it, like SetActive, never calls OnEnable or OnDisable, which
        /// Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Calls the method by name after time seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void StartCoroutine(string methodName) =>
            Engine.Step(this, (IEnumerator)Engine.Method(this, methodName).Invoke(this, null));

        /// <summary>
        /// What a tap on this component does; a Button and a Toggle answer it.
        /// </summary>
        internal virtual void Tap() { }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        /// <summary>
        /// Takes the first active object holding any Camera, enabled or not, and ignores the
        /// MainCamera tag that Unity looks for.
        /// </summary>
        public static Camera main =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int sceneBuildIndex, steps;

        /// <summary>
        /// Rises by a tenth a frame; the scene loads at the end of the frame in which it reaches 1.
        /// </summary>
        public float progress => steps / 10f;
        public bool isDone => steps >= 10;
    }

    /// <summary>
    /// The host's side of the engine: the scenes by build index, the frame loop at 60 frames a second, taps, focus
    /// and quit.
    /// </summary>
    public static class Engine
    {
        /// <summary>The code that builds each scene, by build index, as the build settings list the scenes.</summary>
        public static readonly List<Action> Scenes = new List<Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes =
            new List<(MonoBehaviour, string, float)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float time, int frame)> coroutines =
            new List<(MonoBehaviour, IEnumerator, float, int)>();
        internal static AsyncOperation operation;
        internal static int pendingScene = -1;
        private static int frameCount;
        private static bool loading;

        /// <summary>The objects of the loaded scene.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>An object outside the scene, such as a prefab: Instantiate puts its copies into the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Finds an object by its path from a root object; activeOnly leaves out inactive ones.</summary>
        public static GameObject Find(string path, bool activeOnly = false)
        {
            GameObject found = null;
            IEnumerable<Transform> level = objects.Select(o => o.transform).Where(t => t.parent == null);
            foreach (string name in path.Split('/'))
            {
                found = level.Select(t => t.gameObject).FirstOrDefault(o => o.name == name && (!activeOnly || o.activeSelf));
                if (found == null) return null;
                level = found.transform.children;
            }
            return found;
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly 1/60 second times timeScale, unlike Unity's measured
            // deltaTime. With timeScale 0, time stops, and Invoke and WaitForSeconds calls with a
            // positive delay never come due.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
                Call(behaviour, "Update");
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner.gameObject.inScene) Call(invoke.owner, invoke.method);
            }
            foreach (var coroutine in coroutines.Where(c => c.frame < frameCount && c.time <= Time.time).ToList())
            {
                coroutines.Remove(coroutine);
                Step(coroutine.owner, coroutine.routine);
            }
            if (operation != null && ++operation.steps >= 10) pendingScene = operation.sceneBuildIndex;
            if (pendingScene >= 0) Load(pendingScene);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        /// <summary>A tap on the object: does nothing when it is inactive or its Button or Toggle disabled.</summary>
        public static void Tap(GameObject target)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
                behaviour.Tap();
        }

        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.isActiveAndEnabled))
                Call(behaviour, "OnApplicationFocus", hasFocus);
        }

        /// <summary>Ends the app: saves the prefs and forgets all that the process held.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Unload();
            PlayerPrefs.prefs = null;
            Time.time = 0;
            Time.timeScale = 1;
            Facebook.Unity.FB.IsInitialized = false;
            AppodealAds.Unity.Api.Appodeal.Forget();
            Debug.Log("Quit");
        }

        private static void Unload()
        {
            foreach (GameObject o in objects) o.inScene = false;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            operation = null;
            pendingScene = -1;
        }

        private static void Load(int sceneBuildIndex)
        {
            Unload();
            loading = true;
            Scenes[sceneBuildIndex]();
            loading = false;
            Debug.Log("Loaded scene " + sceneBuildIndex);
            Awake();
        }

        /// <summary>Awake for every component of an active object that has not had it yet.</summary>
        internal static void Awake()
        {
            if (loading) return;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.inScene || !routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0;
            coroutines.Add((owner, routine, Time.time + wait, frameCount));
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls an engine message by name, whatever its visibility; false when there is none.</summary>
        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = Method(target, name);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            return method != null;
        }

        internal static MethodInfo Method(object target, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, flags);
                if (method != null) return method;
            }
            return null;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) =>
            new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Compares each channel exactly, while Unity's Color equality tolerates tiny differences;
        /// stored colours match only because PlayerPrefsX writes them with round-trip formatting.
        /// </summary>
        public static bool operator ==(Color lhs, Color rhs) => lhs.r == rhs.r && lhs.g == rhs.g && lhs.b == rhs.b && lhs.a == rhs.a;
        public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);
        public override bool Equals(object other) => other is Color color && this == color;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static float Min(float a, float b) => Math.Min(a, b);

        /// <summary>Loops t into [0, length).</summary>
        public static float Repeat(float t, float length) => Math.Clamp(t - MathF.Floor(t / length) * length, 0f, length);
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Never returns 1, while Unity's Random.value can.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = outTangent = 0;
        }
    }

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>The cubic Hermite curve through the keys with their tangents, flat outside them.</summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time > keys[i].time) continue;
                Keyframe k0 = keys[i - 1], k1 = keys[i];
                float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
                    + (3 * s2 - 2 * s3) * k1.value + (s3 - s2) * dt * k1.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// Kept in memory, read from PlayerPrefs.txt in the working folder on first use, written by Save and at quit.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        internal static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;

        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);

        public static string GetString(string key, string defaultValue = "") =>
            Prefs.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) => Prefs[key] = value;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteAll() => prefs = new Dictionary<string, string>();

        public static void Save()
        {
            if (prefs != null) File.WriteAllLines(FileName, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum SystemLanguage
    {
        /// <summary>
        /// Lists fewer languages than Unity's enum: Spanish, for one, is absent, so a Spanish UI
        /// reads as Unknown here.
        /// </summary>
        Basque, Bulgarian, Catalan, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek,
        Hungarian, Italian, Latvian, Lithuanian, Polish, Portuguese, Romanian, SerboCroatian, Slovak, Slovenian,
        Swedish, Unknown
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>The app id, set by the host as Unity's player settings would.</summary>
        public static string identifier { get; set; } = "";

        /// <summary>The OS's UI language, its English name read as a SystemLanguage, else Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string name = culture.Name == "" ? "" : new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(name.Replace(" ", ""), out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Never answers IPhonePlayer and has no Android value, so code checking for those
        /// platforms always takes its other branch.
        /// </summary>
        public static RuntimePlatform platform =>
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.operation = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T>
    {
        private Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;

        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        internal override void Tap() => onClick.Invoke();
    }

    public class Toggle : MonoBehaviour
    {
        private bool on;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>Setting a new value invokes onValueChanged with it.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override void Tap() => isOn = !isOn;
    }
}
