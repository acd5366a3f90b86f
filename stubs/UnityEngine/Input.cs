// Stand-in for Unity (UnityEngine): Input, fed by the start through the setters below.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), wasKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        static Vector3 mouse;
        // A confined cursor stays within the screen.
        public static Vector3 mousePosition
        {
            get => Cursor.lockState != CursorLockMode.Confined ? mouse
                : new Vector3(Mathf.Clamp(mouse.x, 0, Screen.width), Mathf.Clamp(mouse.y, 0, Screen.height), mouse.z);
            set => mouse = value;
        }
        public static bool anyKeyDown => down.Count > 0 || keysDown.Count > 0;

        /// Stand-in only: the start sets axes, buttons and keys between frames.
        public static void SetAxis(string name, float v) => axes[name] = v;
        public static void SetButton(string name, bool isHeld) { if (isHeld) held.Add(name); else held.Remove(name); }
        public static void SetKey(KeyCode k, bool isHeld) { if (isHeld) keys.Add(k); else keys.Remove(k); }

        internal static void Reset()
        {
            axes.Clear(); held.Clear(); keys.Clear();
            NextFrame(); NextFrame();
        }

        // At the start of each frame: what went down or up since the last frame.
        internal static void NextFrame()
        {
            Diff(held, wasHeld, down, up);
            Diff(keys, wasKeys, keysDown, keysUp);
        }
        static void Diff<T>(HashSet<T> now, HashSet<T> before, HashSet<T> d, HashSet<T> u)
        {
            d.Clear(); u.Clear();
            foreach (T x in now) if (!before.Contains(x)) d.Add(x);
            foreach (T x in before) if (!now.Contains(x)) u.Add(x);
            before.Clear(); before.UnionWith(now);
        }

        /// <summary>
        /// An axis that was never set gives 0 here, unlike Unity, which throws for an axis its
        /// input settings do not define; the value comes back exactly as set, with no smoothing.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetButton(string name) => wasHeld.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static bool GetKey(KeyCode k) => wasKeys.Contains(k);
    }

    public enum KeyCode
    {
        None = 0, UpArrow = 273, DownArrow = 274
    }
}
