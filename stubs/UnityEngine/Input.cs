// Stand-in for UnityEngine: Input, whose state the host sets each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PreviousKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static string inputString { get; private set; } = string.Empty;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                s_Keys.Add(key);
            }
            else
            {
                s_Keys.Remove(key);
            }
        }

        /// <summary>
        /// The position is stored as given, z included, whereas Unity always reports a mouse
        /// position with a z of 0.
        /// </summary>
        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

        public static void SetInputString(string text)
        {
            inputString = text ?? string.Empty;
        }

        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key) && !s_PreviousKeys.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !s_Keys.Contains(key) && s_PreviousKeys.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void EndFrame()
        {
            s_PreviousKeys.Clear();
            s_PreviousKeys.UnionWith(s_Keys);
            inputString = string.Empty;
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            s_PreviousKeys.Clear();
            mousePosition = Vector3.zero;
            inputString = string.Empty;
        }
    }
}
