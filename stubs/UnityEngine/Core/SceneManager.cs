// Stand-in for UnityEngine.SceneManagement (the engine is not rebuilt): scenes are names the host registers with a builder; changes happen at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        SceneManager.Info Info => SceneManager.Get(m_Handle);
        public int handle => m_Handle;
        public string name => Info?.Name;
        public string path => Info == null ? null : "Assets/Scenes/" + Info.Name + ".unity";
        public int buildIndex => Info?.BuildIndex ?? -1;
        public bool isLoaded => Info != null && Info.Loaded;
        public bool isDirty => false;
        public int rootCount => GetRootGameObjects().Length;
        public bool IsValid() => Info != null;
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return Engine.AllObjects().Where(g => g.transform.m_Parent == null && g.m_Scene == h).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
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
        internal static Scene SceneFor(int handle) => new Scene(handle);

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

        public static int sceneCount => s_Scenes.Count(s => s.Key != DontDestroyOnLoadHandle && s.Value.Loaded);
        public static int sceneCountInBuildSettings => s_Registered.Count;
        public static Scene GetActiveScene() => new Scene(s_Active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.m_Handle == DontDestroyOnLoadHandle) return false;
            var old = GetActiveScene(); s_Active = scene.m_Handle;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (var kv in s_Scenes) if (kv.Key != DontDestroyOnLoadHandle && kv.Value.Loaded && kv.Value.Name == name) return new Scene(kv.Key);
            return default;
        }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (var kv in s_Scenes) if (kv.Key != DontDestroyOnLoadHandle && kv.Value.Loaded && kv.Value.BuildIndex == buildIndex) return new Scene(kv.Key);
            return default;
        }
        public static Scene GetSceneAt(int index) => new Scene(s_Scenes.Where(s => s.Key != DontDestroyOnLoadHandle && s.Value.Loaded).ElementAt(index).Key);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, -1, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Enqueue(null, sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, -1, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Enqueue(null, sceneBuildIndex, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => Unload(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => Unload(scene);

        static AsyncOperation Enqueue(string name, int index, LoadSceneMode mode)
        {
            var reg = name != null ? Find(name) : Find(index);
            var op = new AsyncOperation { m_Progress = 0.9f };
            s_Requests.Add(new Request { Name = name ?? reg?.Name ?? "", BuildIndex = reg?.BuildIndex ?? (name == null ? index : -1), Mode = mode, Op = op });
            return op;
        }

        static AsyncOperation Unload(Scene scene)
        {
            var op = new AsyncOperation();
            if (scene.isLoaded && scene.m_Handle != s_Active)
            {
                int h = scene.m_Handle;
                Engine.DestroyScene(g => g.m_Scene == h);
                s_Scenes[h].Loaded = false;
                sceneUnloaded?.Invoke(scene);
            }
            op.Complete();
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
        public static int GetBuildIndexByScenePath(string scenePath) => SceneManager.Find(System.IO.Path.GetFileNameWithoutExtension(scenePath))?.BuildIndex ?? -1;
        public static string GetScenePathByBuildIndex(int buildIndex) { var r = SceneManager.Find(buildIndex); return r == null ? "" : "Assets/Scenes/" + r.Name + ".unity"; }
    }
}
