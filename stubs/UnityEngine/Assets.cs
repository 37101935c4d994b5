// Stand-in for the Unity engine's assets and services (not the real engine): Resources from
// Assets/Resources (views read from .prefab XML files), PlayerPrefs in the file named by the setting
// GAME_PREFS, JsonUtility through System.Text.Json, scenes, Debug, Application and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Xml.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public class Texture2D : Object
    {
        public int width = 1, height = 1;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Here rect and pivot are ignored and the sprite only takes the texture's name, unlike
        /// Unity's Sprite.Create, which cuts the sprite from that rectangle with that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture?.name }; }
    }

    public class WWW
    {
        public string url;
        /// <summary>
        /// isDone is always true here, and texture is a 1×1 texture named after the URL's file; in
        /// Unity, WWW downloads from the URL, and isDone stays false until the download finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public WWW(string url) { this.url = url; }
        public Texture2D texture { get { return new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(url) }; } }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var hit)) return hit;
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            Object asset = null;
            if (file != null)
            {
                string name = Path.GetFileName(path);
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".txt": case ".json": case ".xml": case ".bytes": case ".csv":
                        asset = new TextAsset(File.ReadAllText(file)) { name = name }; break;
                    case ".prefab": asset = PrefabReader.Read(file); break;
                    case ".png": case ".jpg": case ".psd": case ".tga":
                        // Here images load as 1×1 textures whatever their real size, unlike Unity,
                        // which gives the image's own dimensions.
                        asset = new Sprite { name = name, texture = new Texture2D(1, 1) { name = name } }; break;
                    case ".wav": case ".ogg": case ".mp3":
                        asset = new AudioClip { name = name }; break;
                }
            }
            cache[path] = asset;
            return asset;
        }
        /// <summary>
        /// Here the single asset that Load found for the path is cast, giving null when it is not a
        /// T; Unity instead looks for an asset of type T among the assets at that path.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
    }

    /// <summary>
    /// Reads a view: nested &lt;GameObject name tag active pos rot scale&gt; elements; any other element
    /// is a component of that type name whose attributes set its fields or properties. A reference is
    /// a path from the view's root ("." the root), a sprite its name, items of a list are split on ';',
    /// an event "path:Type.Method".
    /// </summary>
    public static class PrefabReader
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static GameObject Read(string file)
        {
            var doc = XDocument.Load(file);
            bool was = Player.loadingAsset;
            Player.loadingAsset = true;
            var binds = new List<Action<GameObject>>();
            GameObject root;
            try { root = Build(doc.Root, null, binds); }
            finally { Player.loadingAsset = was; }
            root.name = Path.GetFileNameWithoutExtension(file);
            foreach (var b in binds) b(root);
            return root;
        }

        static Vector3 V3(string s, Vector3 def)
        {
            if (s == null) return def;
            var p = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
            return new Vector3(p[0], p.Length > 1 ? p[1] : 0, p.Length > 2 ? p[2] : 0);
        }

        static GameObject Build(XElement e, Transform parent, List<Action<GameObject>> binds)
        {
            var go = new GameObject((string)e.Attribute("name") ?? "GameObject");
            go.tag = (string)e.Attribute("tag") ?? "Untagged";
            go.activeSelf_ = (string)e.Attribute("active") != "false";
            var t = (RectTransform)go.transform;
            t.localPosition = V3((string)e.Attribute("pos"), Vector3.zero);
            t.localRotation = Quaternion.Euler(V3((string)e.Attribute("rot"), Vector3.zero));
            t.localScale = V3((string)e.Attribute("scale"), Vector3.one);
            if (e.Attribute("size") != null) t.sizeDelta = V3((string)e.Attribute("size"), Vector3.zero);
            if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
            foreach (var ce in e.Elements())
            {
                if (ce.Name.LocalName == "GameObject") { Build(ce, t, binds); continue; }
                Type type = FindType(ce.Name.LocalName) ?? throw new Exception("view component type not found: " + ce.Name.LocalName);
                Component c = type == typeof(RectTransform) || type == typeof(Transform) ? t : go.AddComponent(type);
                foreach (var a in ce.Attributes())
                {
                    var attr = a;
                    binds.Add(root => Set(c, attr.Name.LocalName, attr.Value, root));
                }
            }
            return go;
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .Where(x => typeof(Component).IsAssignableFrom(x) && (x.Name == name || x.FullName == name))
                .OrderBy(x => x.FullName == name ? 0 : 1).FirstOrDefault();
            return types[name] = t;
        }

        static void Set(Component c, string member, string value, GameObject root)
        {
            var f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var p = f == null ? c.GetType().GetProperty(member, BindingFlags.Instance | BindingFlags.Public) : null;
            Type mt = f?.FieldType ?? p?.PropertyType ?? throw new Exception("no member " + member + " on " + c.GetType().Name);
            object v = f != null ? f.GetValue(c) : p.GetValue(c);
            if (v is IViewValue vv) { vv.Parse(value, root); return; }
            v = Convert(mt, value, root);
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        public static Object Ref(string path, GameObject root, Type type)
        {
            Transform t = path == "." || path == "" ? root.transform : root.transform.Find(path);
            if (t == null) throw new Exception("view path not found: " + path);
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        static object Convert(Type mt, string s, GameObject root)
        {
            if (mt.IsArray)
            {
                var items = s.Length == 0 ? new string[0] : s.Split(';');
                var arr = Array.CreateInstance(mt.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Convert(mt.GetElementType(), items[i].Trim(), root), i);
                return arr;
            }
            if (mt.IsGenericType && mt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(mt);
                foreach (var item in s.Length == 0 ? new string[0] : s.Split(';')) list.Add(Convert(mt.GetGenericArguments()[0], item.Trim(), root));
                return list;
            }
            if (mt == typeof(string)) return s;
            if (mt == typeof(bool)) return s == "true" || s == "1";
            if (mt == typeof(int)) return int.Parse(s, Inv);
            if (mt == typeof(float)) return float.Parse(s, Inv);
            if (mt.IsEnum) return Enum.Parse(mt, s);
            if (mt == typeof(Vector3)) return V3(s, Vector3.zero);
            if (mt == typeof(Vector2)) return (Vector2)V3(s, Vector3.zero);
            if (mt == typeof(Color)) { var v = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray(); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1); }
            if (mt == typeof(Sprite)) return new Sprite { name = s };
            if (mt == typeof(AudioClip)) return new AudioClip { name = s };
            if (typeof(Object).IsAssignableFrom(mt)) return Ref(s, root, mt);
            throw new Exception("view value of type " + mt.Name + " not read: " + s);
        }
    }

    /// <summary>A member that reads its own value from a view (events).</summary>
    public interface IViewValue
    {
        void Parse(string value, GameObject root);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.json"; } }

        internal static void Reload() { data = null; }
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return data;
            }
        }
        public static void SetInt(string key, int value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetFloat(string key, float value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetString(string key, string value) { Data[key] = JsonSerializer.SerializeToElement(value); }
        public static int GetInt(string key, int def = 0) { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : def; }
        public static float GetFloat(string key, float def = 0) { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : def; }
        public static string GetString(string key, string def = "") { return Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Here public properties are serialized as well as public fields, and private fields
        /// marked SerializeField are neither read nor written, unlike Unity's JsonUtility, which
        /// works on fields only, including those private ones.
        /// </summary>
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), Options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, Options); }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the start sends it to standard error.</summary>
        public static TextWriter Out = Console.Error;
        public static void Log(object message) { Out.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Out.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Out.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { Out.WriteLine("[exception] " + e); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>The Assets folder beside the program, or where the setting GAME_ASSETS points.</summary>
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_ASSETS") ?? Path.Combine(AppContext.BaseDirectory, "Assets"); }
        }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        /// <summary>
        /// These are fixed values here, and setting orientation rotates nothing, unlike Unity,
        /// where width and height report the actual screen.
        /// </summary>
        public static int width = 1280, height = 720;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void Reset() { active = 0; sceneLoaded = null; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }
        /// <summary>Loads at the end of the current frame; scene objects not kept by DontDestroyOnLoad go.</summary>
        public static void LoadScene(int sceneBuildIndex) { Player.pendingScene = sceneBuildIndex; }
        internal static void Loaded(int index)
        {
            active = index;
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(new Scene { buildIndex = index }, LoadSceneMode.Single); }
                catch (Exception e) { Player.LogException(e); }
            }
        }
    }
}
