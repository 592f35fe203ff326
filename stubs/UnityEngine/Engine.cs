// Stand-in for the Unity engine's player loop, which can't be had outside the engine: scenes by
// name, the life cycle of scripts (Awake, Start, Update, LateUpdate, FixedUpdate), coroutines,
// object copies and the end-of-frame work. `Engine` is the stand-in's own class: the start
// program registers its scene builders here and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop the start program drives.</summary>
    public static class Engine
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<GameObject> objects = new List<GameObject>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string levelToLoad;
        private static bool building;
        private static int counter;
        private static float fixedTime;

        /// <summary>Every line the scripts logged, errors and exceptions included.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Registers the builder that makes the named scene's objects.</summary>
        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        internal static int NextOrder() { return ++counter; }

        internal static int Register(GameObject go)
        {
            objects.Add(go);
            return NextOrder();
        }

        /// <summary>Makes a prefab: an object kept out of the scene, only copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.asset = true;
            return go;
        }

        private static bool InScene(GameObject go) { return !go.destroyed && !go.transform.root.gameObject.asset; }

        /// <summary>The live objects of the scene, prefabs left out.</summary>
        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(InScene).ToList(); }

        internal static IEnumerable<Component> FindComponents(Type type)
        {
            return SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
        }

        /// <summary>Loads the named scene now: everything not kept is destroyed, then the builder runs.</summary>
        public static void LoadScene(string name)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.Where(g => !g.destroyed && !g.transform.root.gameObject.persistent).ToList())
            {
                DestroyNow(go);
            }
            Purge();
            Application.loadedLevelName = name;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (var go in objects.ToList())
            {
                if (InScene(go) && go.activeInHierarchy)
                {
                    AwakeObject(go);
                }
            }
        }

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            levelToLoad = name;
        }

        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, then the end of the frame.</summary>
        public static void Frame()
        {
            // Each frame here lasts exactly 1/targetFrameRate seconds, or 1/60 when no rate is
            // set, and realtimeSinceStartup advances by that same step, whereas Unity measures the
            // real time that passed between frames.
            float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.frameCount++;
            Time.realtimeSinceStartup += frame;
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            fixedTime += Time.deltaTime;
            float delta = Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = delta;
            CallAll("Update");
            RunCoroutines();
            CallAll("LateUpdate");
            // Touches given by SetTouches last for one frame only and are then cleared here,
            // whereas Unity reads the device's touches afresh every frame.
            Input.touches = new Touch[0];

            if (toDestroy.Count > 0)
            {
                foreach (var obj in toDestroy.ToList())
                {
                    DestroyNow(obj);
                }
                toDestroy.Clear();
                Purge();
            }
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                LoadScene(name);
            }
        }

        /// <summary>Runs frames until the given seconds of unscaled time have gone by.</summary>
        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds - 1e-4f;
            while (Time.realtimeSinceStartup < end)
            {
                Frame();
            }
        }

        /// <summary>Sets the touches that Input reports in the next frame.</summary>
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        /// <summary>Ends the game as the engine does: OnApplicationQuit to every script, then the prefs are written.</summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToList())
            {
                Call(b, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object, kept ones too, and sets time back to its start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
            {
                DestroyNow(go);
            }
            Purge();
            toDestroy.Clear();
            coroutines.Clear();
            levelToLoad = null;
            fixedTime = 0;
            Time.timeScale = 1;
            Time.time = 0;
            Time.frameCount = 0;
            Application.targetFrameRate = -1;
            Input.touches = new Touch[0];
        }

        internal static void ComponentAdded(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }
            behaviours.Add(behaviour);
            if (!building && InScene(component.gameObject) && component.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || !InScene(go))
            {
                return;
            }
            if (now)
            {
                if (!building)
                {
                    AwakeObject(go);
                }
            }
            else
            {
                var gone = new HashSet<GameObject>(Hierarchy(go));
                StopCoroutines(c => gone.Contains(c.owner.gameObject));
            }
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (var g in Hierarchy(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        private static void AwakeObject(GameObject root)
        {
            foreach (var go in Hierarchy(root).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken && !b.destroyed)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                }
            }
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && InScene(b.gameObject) && b.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = behaviours.Where(b => b.awoken && !b.started && Live(b)).ToList()).Count > 0)
            {
                foreach (var b in pending)
                {
                    if (!b.started && Live(b))
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (var b in behaviours.ToList())
            {
                if (b.started && Live(b))
                {
                    Call(b, message);
                }
            }
        }

        /// <summary>The named method of the script's class or its bases, private ones included.</summary>
        private static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = method;
            }
            return method;
        }

        private static bool Call(MonoBehaviour b, string name, object argument = null, bool withArgument = false)
        {
            MethodInfo method = withArgument ? Find(b.GetType(), name, 1) : null;
            if (method == null)
            {
                method = Find(b.GetType(), name, 0);
                withArgument = false;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(b, withArgument ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object argument, bool withArgument)
        {
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(c => !c.destroyed).ToList())
            {
                received |= Call(b, name, argument, withArgument);
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = wait != null ? Time.time + wait.seconds : 0f;
        }

        private static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !InScene(c.owner.gameObject) || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                    continue;
                }
                var inner = c.routine.Current as Coroutine;
                if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-5f && (inner == null || inner.done))
                {
                    Step(c);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var g in Hierarchy(go).ToList())
                {
                    g.destroyed = true;
                    foreach (var c in g.components)
                    {
                        c.destroyed = true;
                    }
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                return;
            }
            var component = obj as Component;
            if (component != null && !(component is Transform))
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Purge()
        {
            objects = objects.Where(g => !g.destroyed).ToList();
            behaviours = behaviours.Where(b => !b.destroyed).ToList();
            coroutines.RemoveAll(c => c.owner.destroyed);
            Physics.Forget();
        }

        /// <summary>
        /// Copies the hierarchy of a game object (or of a component's object): each component is a
        /// new instance with its fields copied, references into the copied hierarchy pointed at
        /// the copies, arrays and lists copied.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyObject(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
            }
            finally
            {
                building = wasBuilding;
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (!building && copy.activeInHierarchy)
            {
                AwakeObject(copy);
            }
            return map[original];
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform.parent = parent;
                copy.transform.localPosition = source.transform.localPosition;
                copy.transform.localRotation = source.transform.localRotation;
                copy.transform.localScale = source.transform.localScale;
            }
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CopyObject(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool engineOwn = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool copied = field.IsPublic || engineOwn || field.IsDefined(typeof(SerializeField), false);
                    if (!copied || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Dictionary fields are copied entry by entry here, whereas Unity does not serialize
            // dictionaries, so an instantiated copy in Unity keeps only what its field initializer
            // made.
            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = CopyValue(entry.Value, map);
                }
                return copy;
            }
            return value;
        }
    }

    /// <summary>Marks a private field that a copy keeps, as the engine serializes it.</summary>
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Frame time.</summary>
    public static class Time
    {
        /// <summary>Scaled seconds of the current frame (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }

        /// <summary>Unscaled seconds since the start: frames go on counting while the game is paused.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>The screen's size in pixels, set by the start program.</summary>
    public static class Screen
    {
        /// <summary>
        /// The screen starts at 1280 by 720 here instead of the real display's size.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The fullscreen argument is ignored here, whereas Unity also switches the window to or
        /// from full screen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>One finger on the screen in a frame.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>The touches of the current frame, as the start program set them.</summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        private static void Write(string line)
        {
            Engine.Log.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Unknown
    }

    /// <summary>The running program.</summary>
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; }

        /// <summary>Loads the named scene at the end of the frame; an unknown name is logged as an error.</summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(name); }

        /// <summary>The language of the current culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Russian and English are told apart here, taken from the current culture,
                // whereas Unity reads the device's language and has a value for many more
                // languages.
                switch (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "ru":
                        return SystemLanguage.Russian;
                    case "en":
                        return SystemLanguage.English;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
