// A plain stand-in for the Unity engine (UnityEngine): the keyboard and mouse, fed by the host
// frame by frame. It is not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Return, Escape, F1, F2, F3, UpArrow, DownArrow, LeftArrow, RightArrow, I, T, Mouse0 }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> before = new HashSet<KeyCode>();
        static float scroll;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => before.Contains(KeyCode.Mouse0 + button) && !held.Contains(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

        /// <summary>
        /// The host's part: what is held during the next frame, where the mouse is in screen
        /// pixels, and how far the wheel turned.
        /// </summary>
        public static void Feed(IEnumerable<KeyCode> keys, Vector3 mouse, float wheel)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
            mousePosition = mouse;
            scroll = wheel;
        }
    }
}
