// Part of a plain stand-in for the Unity engine: camera, input, scenes, resources, saved settings,
// JSON, logging, and the device calls (which only print what they were asked).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
        public static void LogException(Exception e) =>
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false, whereas Unity gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    /// <summary>Device stand-in: Java objects that print the calls made on them.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) => Console.WriteLine(methodName + " " + string.Join(" ", args));
        /// <summary>
        /// Calls no Java: it always returns a new AndroidJavaObject named after the method, so a T
        /// that is not an AndroidJavaObject type throws an InvalidCastException, where Unity would
        /// return the Java method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(methodName);
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing here; in Unity it draws a wire box in the Scene view.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen; Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Always an orthographic mapping from an unrotated camera over the fixed screen; Unity's
        /// Camera also applies the camera's rotation and a perspective projection when it has one.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) * Screen.width + Screen.width / 2f,
                (p.y - c.y) / (2 * orthographicSize) * Screen.height + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1, Mouse2
    }

    /// <summary>Input as the host sets it for one frame: keys pressed, the pointer and the left button.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseHeld;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the right and middle buttons as 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                return new Bounds(new Vector3((0.5f - pivot.x / rect.width) * size.x, (0.5f - pivot.y / rect.height) * size.y), size);
            }
        }

        /// <summary>pivot is given normalised (0..1) as in Unity, and kept in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name };
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    /// <summary>What the example registered in code (prefabs, materials), then files under the program's Resources folder.</summary>
    public static class Resources
    {
        static readonly SortedDictionary<string, Object> registered = new SortedDictionary<string, Object>(StringComparer.Ordinal);
        static readonly Dictionary<string, Object> files = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object asset) => registered[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object o) && Match(o, type) != null)
            {
                return Match(o, type);
            }
            string file = new[] { ".txt", ".wav", ".png" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : Match(FromFile(file), type);
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> found = registered.Where(p => p.Key.StartsWith(path + "/")).Select(p => Match(p.Value, type)).ToList();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                found.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                    .Where(f => !f.EndsWith(".meta")).Select(f => Match(FromFile(f), type)));
            }
            else if (Load(path, type) != null)
            {
                found.Add(Load(path, type));
            }
            return found.Where(o => o != null).ToArray();
        }

        /// <summary>Every loaded object of the type: scene objects, inactive ones and prefabs.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) =>
            Engine.objects.SelectMany(g => new Object[] { g }.Concat(g.components)).Where(type.IsInstanceOfType).ToArray();

        static Object Match(Object o, Type type)
        {
            if (type.IsInstanceOfType(o))
            {
                return o;
            }
            return o is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        static Object FromFile(string file)
        {
            if (files.TryGetValue(file, out Object cached))
            {
                return cached;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            byte[] data = File.ReadAllBytes(file);
            Object o = null;
            if (file.EndsWith(".txt"))
            {
                o = new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else if (file.EndsWith(".png"))
            {
                int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                o = Sprite.Create(new Texture2D(w, h) { name = name }, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            }
            else if (file.EndsWith(".wav"))
            {
                int channels = 1, rate = 0, bits = 8, size = 0;
                for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
                {
                    string id = System.Text.Encoding.ASCII.GetString(data, i, 4);
                    if (id == "fmt ")
                    {
                        channels = BitConverter.ToInt16(data, i + 10);
                        rate = BitConverter.ToInt32(data, i + 12);
                        bits = BitConverter.ToInt16(data, i + 22);
                    }
                    else if (id == "data")
                    {
                        size = BitConverter.ToInt32(data, i + 4);
                    }
                }
                o = AudioClip.Create(name, size / (channels * bits / 8), channels, rate, false);
            }
            return files[file] = o;
        }
    }

    /// <summary>Settings kept in a file beside the program, so the next run sees them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        /// <summary>
        /// Each set writes the whole file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
    }

    /// <summary>Public fields (and [SerializeField] ones) of serializable classes, over System.Text.Json.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) => FromNode(JsonNode.Parse(json), type);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        yield return f;
                    }
                }
            }
        }

        static JsonNode ToNode(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IConvertible c when v.GetType().IsPrimitive: return JsonValue.Create(c.ToInt64(null));
                case IList list: return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            }
            // Any class or struct is written field by field, and a null one as null; Unity's
            // JsonUtility writes only fields of types marked [Serializable] and writes a null
            // nested object as one filled with defaults.
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in Fields(v.GetType()))
            {
                o[f.Name] = ToNode(f.GetValue(v));
            }
            return o;
        }

        static object FromNode(JsonNode node, Type type)
        {
            if (node == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray)
            {
                JsonArray a = node.AsArray();
                Array r = Array.CreateInstance(type.GetElementType(), a.Count);
                for (int i = 0; i < a.Count; i++) r.SetValue(FromNode(a[i], type.GetElementType()), i);
                return r;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode e in node.AsArray()) list.Add(FromNode(e, type.GetGenericArguments()[0]));
                return list;
            }
            object o = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            JsonObject obj = node.AsObject();
            foreach (FieldInfo f in Fields(type))
            {
                if (obj.TryGetPropertyValue(f.Name, out JsonNode value))
                {
                    f.SetValue(o, FromNode(value, f.FieldType));
                }
            }
            return o;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Within a frame the load happens when the frame ends, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
