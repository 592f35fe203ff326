// Stand-in for the rest of the Unity engine the scripts call, which can't be had outside the
// engine: cameras, renderers, textures, meshes, the Animator's parameters, sound (recorded and
// logged, nothing sounds), PlayerPrefs in a file beside the program, Resources read from the
// Resources folder beside the program, WWW over HttpClient and AndroidJavaClass calls into C#
// classes of the same full name. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking along its forward.</summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera mainCamera
        {
            get { return Engine.FindComponents(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        /// <summary>Half the height of the view in world units; the screen's height spans twice this.</summary>
        public float orthographicSize = 5;

        private float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) / PixelsPerUnit;
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * PixelsPerUnit + Screen.width / 2f, local.y * PixelsPerUnit + Screen.height / 2f, local.z);
        }
    }

    /// <summary>A flat picture placed in screen pixels.</summary>
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;

        /// <summary>Whether the screen point lies on the picture; the object's position is a fraction of the screen.</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            Rect r = pixelInset;
            r.x += transform.position.x * Screen.width;
            r.y += transform.position.y * Screen.height;
            return enabled && r.Contains(screenPosition);
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    /// <summary>Keeps the animation parameters and layer weights the scripts set; it plays nothing.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        private T Get<T>(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) ? (T)value : default(T);
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Records what it is told to play and logs it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Sound: " + (clip == null ? "none" : clip.name) + (loop ? " (looped)" : string.Empty) + " at volume " + volume + (mute ? ", muted" : string.Empty));
        }

        public void Stop() { isPlaying = false; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>Reads the files of the Resources folder beside the program, the extension left out of the path.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string file = Directory.GetFiles(directory)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            if (file == null || !typeof(TextAsset).IsAssignableFrom(systemTypeInstance))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) };
        }
    }

    /// <summary>Saved settings, kept in PlayerPrefs.json beside the program and written on Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        private static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    /// <summary>An http download. It finishes while it is made, so isDone is true at once.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly byte[] data;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        private readonly string url;
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data ?? new byte[0]); } }

        /// <summary>Takes the size of a downloaded PNG into the texture; nothing else is drawn here.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] b = data ?? new byte[0];
            if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G')
            {
                Debug.LogError("LoadImageIntoTexture: not a PNG image: " + url);
                return;
            }
            texture.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
            texture.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            texture.name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath);
        }
    }

    /// <summary>
    /// A Java object on Android. Here the Java class named is the C# class of the same full name,
    /// and calls go to it by reflection.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly Type type;
        private readonly object instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        protected static Type FindClass(string className)
        {
            Type found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (found == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        /// <summary>Calls the method of that name and argument count.</summary>
        public void Call(string methodName, params object[] args)
        {
            var method = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
            method.Invoke(method.IsStatic ? null : instance, args);
        }

        /// <summary>Reads a static field or property.</summary>
        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            var field = type.GetField(fieldName, flags);
            object value = field != null ? field.GetValue(null) : type.GetProperty(fieldName, flags).GetValue(null);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A Java class, found as the C# class of the same full name.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}
