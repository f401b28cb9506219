// Stand-in for the game engine: scenes, Resources, PlayerPrefs and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// Loads the scenes the host registered: at the start of the next frame the objects not kept
    /// with DontDestroyOnLoad are destroyed and the scene's builder runs.
    /// </summary>
    public static partial class SceneManager
    {
        internal static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static string _pendingName;
        private static AsyncOperation _pendingOperation;
        private static Scene _active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            _pendingName = sceneName;
            return _pendingOperation = new AsyncOperation();
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            _pendingName = null;
            _pendingOperation = null;
            _active = default;
        }

        internal static void LoadPending()
        {
            if (_pendingName == null)
                return;
            var operation = _pendingOperation;
            _active = new Scene { name = _pendingName };
            _pendingName = null;
            foreach (var root in Engine.Roots.Where(r => !r._keep).ToList())
                Engine.DestroyNow(root);
            EngineHost.Catch(Builders[_active.name]);
            operation.isDone = true;
            EngineHost.Catch(() => sceneLoaded?.Invoke(_active, LoadSceneMode.Single));
        }
    }
}

namespace UnityEngine
{
    /// <summary>A text file from the Resources folder.</summary>
    public partial class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes) => _bytes = bytes;

        public string text => new StreamReader(new MemoryStream(_bytes), Encoding.UTF8).ReadToEnd();
    }

    /// <summary>
    /// Text files come from AppContext.BaseDirectory/Resources/&lt;path&gt;.&lt;any extension&gt;; art
    /// (sprites, textures, materials, clips) is a blank placeholder named after the path, never null.
    /// </summary>
    public static partial class Resources
    {
        private static readonly Dictionary<(string, Type), Object> Placeholders = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            var file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (type == typeof(Object) || type == typeof(Texture))
                type = typeof(Texture2D);
            // Prefabs and components always load as null here, whereas Unity returns the asset
            // saved at the path.
            if (type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                return null;
            // A missing art asset is made up here and cached per path and type, so it never gives
            // null. Unity returns null for a path with no asset.
            if (!Placeholders.TryGetValue((path, type), out var asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = Path.GetFileName(path);
                Placeholders[(path, type)] = asset;
            }
            return asset;
        }

        private static string FindFile(string path)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var folder = Path.GetDirectoryName(full);
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta"))
                : null;
        }
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder, written through on each change.</summary>
    public static partial class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store = new Store();
        private static string _file;

        internal static void Load(string folder)
        {
            _file = Path.Combine(folder, "PlayerPrefs.json");
            _store = File.Exists(_file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_file)) : new Store();
        }

        public static int GetInt(string key, int defaultValue = 0) => _store.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _store.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, _store.Ints, value);
        public static void SetString(string key, string value) => Set(key, _store.Strings, value);

        public static bool HasKey(string key) => _store.Ints.ContainsKey(key) || _store.Strings.ContainsKey(key);

        /// <summary>A key holds one kind of value: setting it drops any value of the other kind.</summary>
        private static void Set<T>(string key, Dictionary<string, T> into, T value)
        {
            _store.Ints.Remove(key);
            _store.Strings.Remove(key);
            into[key] = value;
            // Each change writes the file at once, whereas Unity keeps changes in memory until
            // Save or quitting.
            Save();
        }

        public static void Save()
        {
            if (_file != null)
                File.WriteAllText(_file, JsonSerializer.Serialize(_store));
        }
    }

    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    /// <summary>The language the application reports (the game reads its name).</summary>
    public enum SystemLanguage
    {
        English = 10
    }

    /// <summary>The application: a desktop player in English with its data in the host's data folder.</summary>
    public static partial class Application
    {
        /// <summary>
        /// This stays empty until the host sets it, whereas Unity always reports a per-application
        /// folder.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = "";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only prints the address, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("app", "open url " + url);
    }
}
