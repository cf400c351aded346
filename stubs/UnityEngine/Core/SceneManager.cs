// Stand-in for UnityEngine.SceneManagement (the engine is not rebuilt): scenes are names the host registers with a builder; changes happen at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Registered builder actions stand in for scene files, indexed in registration order unless an
    /// index is given. Loads are queued, and ProcessPending hands each one to Change. In Single
    /// mode, Change destroys every object outside DontDestroyOnLoad, builds the new handle's
    /// objects with Awake/OnEnable held until the builder ends, then raises activeSceneChanged and
    /// sceneLoaded. Scene values are only handles into one shared table.
    /// </summary>
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        SceneManager.Info Info => SceneManager.Get(m_Handle);
        public string name => Info?.Name;
        public int buildIndex => Info?.BuildIndex ?? -1;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal sealed class Info { public string Name; public int BuildIndex; public bool Loaded; }
        internal sealed class Registration { public string Name; public int BuildIndex; public Action Build; }
        sealed class Request { public string Name; public int BuildIndex; public LoadSceneMode Mode; public AsyncOperation Op; }

        static readonly Dictionary<int, Info> s_Scenes = new Dictionary<int, Info>();
        static readonly List<Registration> s_Registered = new List<Registration>();
        static readonly List<Request> s_Requests = new List<Request>();
        static int s_NextHandle = 1, s_Active, s_Creating;
        internal const int DontDestroyOnLoadHandle = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }
        internal static int ActiveHandle => s_Creating != 0 ? s_Creating : s_Active;
        internal static Info Get(int handle) => s_Scenes.TryGetValue(handle, out var i) ? i : null;

        internal static void Reset()
        {
            s_Scenes.Clear(); s_Registered.Clear(); s_Requests.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            s_Scenes[DontDestroyOnLoadHandle] = new Info { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
            s_NextHandle = 1; s_Creating = 0;
            s_Active = s_NextHandle++;
            s_Scenes[s_Active] = new Info { Name = "", BuildIndex = -1, Loaded = true };
        }

        internal static void Register(string name, Action build, int buildIndex)
        {
            s_Registered.RemoveAll(r => r.Name == name);
            if (buildIndex < 0) buildIndex = s_Registered.Count == 0 ? 0 : s_Registered.Max(r => r.BuildIndex) + 1;
            s_Registered.Add(new Registration { Name = name, BuildIndex = buildIndex, Build = build });
        }
        internal static Registration Find(string name) => s_Registered.FirstOrDefault(r => r.Name == name);
        internal static Registration Find(int index) => s_Registered.FirstOrDefault(r => r.BuildIndex == index);

        public static Scene GetActiveScene() => new Scene(s_Active);
        public static Scene GetSceneByName(string name)
        {
            foreach (var kv in s_Scenes) if (kv.Key != DontDestroyOnLoadHandle && kv.Value.Loaded && kv.Value.Name == name) return new Scene(kv.Key);
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, -1, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Enqueue(null, sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, -1, mode);

        static AsyncOperation Enqueue(string name, int index, LoadSceneMode mode)
        {
            var reg = name != null ? Find(name) : Find(index);
            // The operation reports progress 0.9 from the start, unlike Unity, whose progress
            // climbs while the scene loads.
            var op = new AsyncOperation { m_Progress = 0.9f };
            // A name or index nobody registered is still queued and later loads as an empty scene,
            // unlike Unity, which logs an error and loads nothing.
            s_Requests.Add(new Request { Name = name ?? reg?.Name ?? "", BuildIndex = reg?.BuildIndex ?? (name == null ? index : -1), Mode = mode, Op = op });
            return op;
        }

        internal static void ProcessPending()
        {
            for (int n = s_Requests.Count; n > 0 && s_Requests.Count > 0; n--)
            {
                var r = s_Requests[0];
                if (!r.Op.allowSceneActivation) return;
                s_Requests.RemoveAt(0);
                Change(r.Name, r.BuildIndex, r.Mode);
                r.Op.Complete();
            }
        }

        internal static void Change(string name, int buildIndex, LoadSceneMode mode)
        {
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                Engine.DestroyScene(g => g.m_Scene != DontDestroyOnLoadHandle);
                foreach (var kv in s_Scenes.Where(s => s.Key != DontDestroyOnLoadHandle && s.Value.Loaded).ToList())
                {
                    kv.Value.Loaded = false;
                    sceneUnloaded?.Invoke(new Scene(kv.Key));
                }
            }
            int h = s_NextHandle++;
            s_Scenes[h] = new Info { Name = name, BuildIndex = buildIndex, Loaded = true };
            if (mode == LoadSceneMode.Single) { s_Active = h; Time.s_LevelLoadTime = Time.s_Time; }
            var reg = Find(name);
            if (reg?.Build != null)
            {
                int prev = s_Creating; s_Creating = h;
                Engine.BeginDefer();
                try { reg.Build(); }
                catch (Exception ex) { Engine.ReportException(ex); }
                finally { s_Creating = prev; Engine.EndDefer(); }
            }
            var scene = new Scene(h);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
            sceneLoaded?.Invoke(scene, mode);
        }
    }

    public static class SceneUtility
    {
        /// <summary>The build index of a scene the host registered, loaded or not; -1 for one it did not.</summary>
        public static int GetBuildIndexByScenePath(string scenePath) => SceneManager.Find(System.IO.Path.GetFileNameWithoutExtension(scenePath))?.BuildIndex ?? -1;
    }
}
