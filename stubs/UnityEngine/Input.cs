// Stand-in for UnityEngine.Input and KeyCode. There is no keyboard: the host or a test feeds keys
// with Input.Press (down in the next frame, up after it) and the mouse with Input.MoveMouse. Key
// names follow Unity's; an unknown name throws, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Quote = 39, Plus = 43, Comma = 44, Minus = 45,
        Period = 46, Slash = 47, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, Question = 63, LeftBracket = 91, Backslash = 92, RightBracket = 93, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyCode> s_Names = BuildNames();

        static Dictionary<string, KeyCode> BuildNames()
        {
            var names = new Dictionary<string, KeyCode>
            {
                ["backspace"] = KeyCode.Backspace, ["tab"] = KeyCode.Tab, ["return"] = KeyCode.Return, ["escape"] = KeyCode.Escape,
                ["space"] = KeyCode.Space, ["delete"] = KeyCode.Delete, ["enter"] = KeyCode.KeypadEnter, ["up"] = KeyCode.UpArrow,
                ["down"] = KeyCode.DownArrow, ["right"] = KeyCode.RightArrow, ["left"] = KeyCode.LeftArrow, ["insert"] = KeyCode.Insert,
                ["home"] = KeyCode.Home, ["end"] = KeyCode.End, ["page up"] = KeyCode.PageUp, ["page down"] = KeyCode.PageDown,
                ["right shift"] = KeyCode.RightShift, ["left shift"] = KeyCode.LeftShift, ["right ctrl"] = KeyCode.RightControl,
                ["left ctrl"] = KeyCode.LeftControl, ["right alt"] = KeyCode.RightAlt, ["left alt"] = KeyCode.LeftAlt,
                ["[.]"] = KeyCode.KeypadPeriod, ["[/]"] = KeyCode.KeypadDivide, ["[*]"] = KeyCode.KeypadMultiply,
                ["[-]"] = KeyCode.KeypadMinus, ["[+]"] = KeyCode.KeypadPlus, ["equals"] = KeyCode.KeypadEquals,
                ["mouse 0"] = KeyCode.Mouse0, ["mouse 1"] = KeyCode.Mouse1, ["mouse 2"] = KeyCode.Mouse2,
            };
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
            {
                if ((int)k >= 32 && (int)k < 127) names[((char)k).ToString()] = k;
                if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) names["[" + (k - KeyCode.Keypad0) + "]"] = k;
                if (k >= KeyCode.F1 && k <= KeyCode.F12) names["f" + (k - KeyCode.F1 + 1)] = k;
            }
            return names;
        }

        static KeyCode Named(string name)
        {
            if (name != null && s_Names.TryGetValue(name, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // Presses the keys together: down in the next frame, released after it.
        public static void Press(params KeyCode[] keys) { foreach (KeyCode k in keys) s_Queued.Add(k); }
        public static void MoveMouse(Vector3 position) { mousePosition = position; }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            foreach (KeyCode k in s_Queued) { s_Down.Add(k); s_Held.Add(k); }
            s_Queued.Clear();
        }
        internal static void EndFrame() { s_Held.ExceptWith(s_Down); }

        public static Vector3 mousePosition { get; private set; }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        /// <summary>
        /// Built only from printable keys down this frame, in no fixed order, with letters in lower
        /// case whatever Shift does. Unity gives the typed characters, including \b for Backspace
        /// and \n for Return.
        /// </summary>
        public static string inputString { get { return string.Concat(s_Down.Where(k => (int)k >= 32 && (int)k < 127).Select(k => (char)k)); } }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// Always false, as GetMouseButtonUp is too. Unity returns true in the frame the key or
        /// button is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKey(string name) { return GetKey(Named(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Named(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return false; }
    }
}
