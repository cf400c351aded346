// Stand-in for UnityEngine.Input, Touch and TouchPhase (the engine is not rebuilt): the host or a test sets the state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // A change set by the host shows as Down/Up during the next frame the player loop runs.
        class Switch { public bool held; public int down = -1, up = -1; }

        static readonly Dictionary<KeyCode, Switch> keys = new Dictionary<KeyCode, Switch>();
        static readonly Dictionary<string, Switch> buttons = new Dictionary<string, Switch>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        static int NextFrame => Time.frameCount + 1;

        static void Set<T>(Dictionary<T, Switch> map, T id, bool pressed)
        {
            if (!map.TryGetValue(id, out var s)) map[id] = s = new Switch();
            if (s.held == pressed) return;
            s.held = pressed;
            if (pressed) s.down = NextFrame; else s.up = NextFrame;
        }

        static Switch Get<T>(Dictionary<T, Switch> map, T id) => map.TryGetValue(id, out var s) ? s : null;

        public static void SetKey(KeyCode key, bool pressed) => Set(keys, key, pressed);
        public static void SetKey(string name, bool pressed) => Set(keys, KeyFromName(name), pressed);
        public static void SetMouseButton(int button, bool pressed) => Set(keys, KeyCode.Mouse0 + button, pressed);
        public static void SetButton(string name, bool pressed) => Set(buttons, name, pressed);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }
        public static void AddTouch(Touch touch) => touchList.Add(touch);
        public static void ClearTouches() => touchList.Clear();

        public static void Reset()
        {
            keys.Clear(); buttons.Clear(); axes.Clear(); touchList.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => Get(keys, key)?.down == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => Get(keys, key)?.up == Time.frameCount;
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// An unknown button name gives false here, unlike Unity, which throws ArgumentException
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string name) => Get(buttons, name)?.held == true;
        public static bool GetButtonDown(string name) => Get(buttons, name)?.down == Time.frameCount;

        /// <summary>
        /// An axis that was never set reads 0, and a set value is returned as is, whereas Unity
        /// throws ArgumentException for an axis not defined in the Input Manager and smooths
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();

        static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int m) && m >= 0 && m <= 6) return KeyCode.Mouse0 + m;
            if (n.StartsWith("f") && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
            switch (n)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "backspace": return KeyCode.Backspace;
                case "tab": return KeyCode.Tab;
                case "delete": return KeyCode.Delete;
                case "insert": return KeyCode.Insert;
                case "home": return KeyCode.Home;
                case "end": return KeyCode.End;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
            }
            // Names outside this list throw here even where Unity accepts them, such as the keypad
            // name "[+]".
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
