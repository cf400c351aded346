// Stand-in for UnityEngine.Application (the engine is not rebuilt): paths, platform and reachability the host sets, old LoadLevel calls.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
        WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
        Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional,
        Unknown, Hungarian = 18
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// A fixed folder under the system temp path; Unity's path depends on the platform and
        /// includes the company and product names on desktop.
        /// </summary>
        internal static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity_persistent");
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        internal static void RaiseLog(string message, string stack, LogType type)
        {
            logMessageReceived?.Invoke(message, stack, type);
            logMessageReceivedThreaded?.Invoke(message, stack, type);
        }
        internal static void RaiseQuitting() => quitting?.Invoke();
        internal static void RaiseFocus(bool f) => focusChanged?.Invoke(f);
        internal static void ResetEvents() { logMessageReceived = null; logMessageReceivedThreaded = null; quitting = null; focusChanged = null; }

        public static string persistentDataPath => s_PersistentDataPath;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static RuntimePlatform platform => EngineHost.Platform;
        /// <summary>
        /// Always false here, unlike Unity, which returns true inside the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static NetworkReachability internetReachability => EngineHost.InternetReachability;
        public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;
        public static string identifier => EngineHost.Identifier;
        public static string productName => EngineHost.ProductName;
        public static string companyName => EngineHost.CompanyName;
        public static string unityVersion => "2019.4.0f1";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only logs the address; Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => EngineHost.Quit();

        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManager.Find(levelName) != null;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => SceneManager.Find(levelIndex) != null;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
    }
}
