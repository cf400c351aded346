// The host side of the engine stand-in: what the Unity player does (frames, scenes, quit), driven by the example and the tests.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Every Debug line of the run, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by scripts during engine calls (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool EchoLog { get; set; } = true;
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
        public static string Identifier { get; set; } = "com.company.game";
        public static string ProductName { get; set; } = "Game";
        public static string CompanyName { get; set; } = "Company";
        public static bool QuitRequested { get; private set; }

        internal static event Action OnReset;
        internal static event Action OnFrameStart;
        internal static event Action OnFixedStep;
        internal static event Action OnFrameEnd;
        internal static void RaiseFrameStart() => OnFrameStart?.Invoke();
        internal static void RaiseFixedStep() => OnFixedStep?.Invoke();
        internal static void RaiseFrameEnd() => OnFrameEnd?.Invoke();

        /// <summary>Starts a fresh run: no objects, scenes, time, log; PlayerPrefs read again from the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Application.ResetEvents();
            Random.InitState(0);
            Log.Clear(); Exceptions.Clear();
            Application.s_PersistentDataPath = persistentDataPath;
            System.IO.Directory.CreateDirectory(persistentDataPath);
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Platform = RuntimePlatform.LinuxPlayer;
            SystemLanguage = SystemLanguage.English;
            QuitRequested = false;
            DeviceState.Reset();
            OnReset?.Invoke();
        }

        /// <summary>Registers a scene the game may load; build index is the registration order unless given.</summary>
        public static void RegisterScene(string name, Action build, int buildIndex = -1) => SceneManager.Register(name, build, buildIndex);

        /// <summary>Loads a scene at once (as the player does for the first scene): the builder runs, then Awake/OnEnable, then sceneLoaded.</summary>
        public static void LoadSceneNow(string name)
        {
            var r = SceneManager.Find(name);
            SceneManager.Change(name, r?.BuildIndex ?? -1, LoadSceneMode.Single);
        }

        /// <summary>Creates objects as a scene file would: Awake/OnEnable run after the action, once all fields are set.</summary>
        public static void Build(Action build)
        {
            Engine.BeginDefer();
            try { build(); } finally { Engine.EndDefer(); }
        }

        public static void Frame() => Engine.Frame();
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4));
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Engine.Frame(); }
            return condition();
        }

        public static void SetApplicationPause(bool paused) => Engine.Broadcast(l => l.OnApplicationPause, new object[] { paused });
        public static void SetApplicationFocus(bool focused)
        {
            Engine.Broadcast(l => l.OnApplicationFocus, new object[] { focused });
            Application.RaiseFocus(focused);
        }

        /// <summary>What Application.Quit does in a player: OnApplicationQuit on every script, quitting event, PlayerPrefs saved.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Engine.Broadcast(l => l.OnApplicationQuit, null);
            Application.RaiseQuitting();
            PlayerPrefs.Save();
        }
    }
}
