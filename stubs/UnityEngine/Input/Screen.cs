// Stand-in for UnityEngine.Screen, Resolution, SleepTimeout, Cursor and CursorLockMode (the engine is not rebuilt).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        internal static int w = 1920, h = 1080;
        internal static bool full = true;
        /// <summary>
        /// A preset desktop mode that only DeviceState changes, and its 60 Hz rate never changes,
        /// whereas Unity reads the mode from the display.
        /// </summary>
        internal static Resolution desktop = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        internal static Resolution[] modes = DefaultModes();
        static int pendingFrame = -1, pendingW, pendingH;
        static bool pendingFull;

        internal static Resolution[] DefaultModes() => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1366, height = 768, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        // A requested change applies when the current frame is over, as on a real display.
        static void Apply()
        {
            if (pendingFrame < 0 || Time.frameCount < pendingFrame) return;
            w = pendingW; h = pendingH; full = pendingFull; pendingFrame = -1;
        }

        static void Request(int width, int height, bool fullscreen)
        {
            Apply();
            pendingW = width; pendingH = height; pendingFull = fullscreen;
            pendingFrame = Time.frameCount + 1;
        }

        internal static void SetNow(int width, int height)
        {
            pendingFrame = -1; w = width; h = height;
        }

        public static int width { get { Apply(); return w; } }
        public static int height { get { Apply(); return h; } }

        public static bool fullScreen
        {
            get { Apply(); return full; }
            set { Apply(); Request(pendingFrame < 0 ? w : pendingW, pendingFrame < 0 ? h : pendingH, value); }
        }

        public static Resolution currentResolution =>
            fullScreen ? new Resolution { width = width, height = height, refreshRate = desktop.refreshRate } : desktop;

        /// <summary>
        /// This returns a copy of a preset list, not the modes the display supports, which is what
        /// Unity reports.
        /// </summary>
        public static Resolution[] resolutions => (Resolution[])modes.Clone();

        public static void SetResolution(int width, int height, bool fullscreen) => Request(width, height, fullscreen);
        /// <summary>
        /// The refresh rate argument is ignored here; Unity uses it when switching to full screen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => Request(width, height, fullscreen);

        /// <summary>
        /// This value is only stored and nothing dims or sleeps because of it, unlike Unity on
        /// handheld devices.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static bool lockCursor
        {
            get => Cursor.lockState == CursorLockMode.Locked;
            set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; Cursor.visible = !value; }
        }
    }

    public static class DeviceState
    {
        // Host API: SetScreenSize applies at once (no frame delay) and also sets the desktop mode; Reset restores the defaults.
        public static void SetScreenSize(int width, int height)
        {
            Screen.SetNow(width, height);
            Screen.desktop = new Resolution { width = width, height = height, refreshRate = Screen.desktop.refreshRate };
        }

        public static void SetResolutions(params Resolution[] modes) => Screen.modes = (Resolution[])modes.Clone();

        public static void Reset()
        {
            SetScreenSize(1920, 1080);
            Screen.full = true;
            Screen.modes = Screen.DefaultModes();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            AudioListener.pause = false;
            Input.Reset();
        }
    }
}
