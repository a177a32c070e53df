// Stand-in for Unity's input (UnityEngine.Input): the host presses and releases keys and sets axes
// and the accelerometer; GetKeyDown / GetKeyUp are true for the one frame after the change.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, KeypadEnter,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, Joystick1Button6, Joystick1Button7
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;

        /// <summary>Host side: a key goes down or up before the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        public static void SetAxis(string axis, float value) { axes[axis] = value; }
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        /// <summary>
        /// Axis values are returned exactly as the host set them, with no smoothing, and an axis
        /// never set gives 0 here, whereas Unity throws for an axis not set up in its input
        /// settings.
        /// </summary>
        public static float GetAxis(string axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0; }

        // Unity's key names: "s", "space", "up", "left ctrl", ...
        static KeyCode Parse(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "escape": return KeyCode.Escape;
                // Names with a space, such as "left ctrl", throw here because they are not enum
                // member names, though Unity accepts them.
                default: return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            }
        }
    }
}
