// Stand-in for UnityEngine: Input, whose state the host sets each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_PreviousKeys = new HashSet<KeyCode>();
        private static readonly HashSet<string> s_Buttons = new HashSet<string>(StringComparer.Ordinal);
        private static readonly HashSet<string> s_PreviousButtons = new HashSet<string>(StringComparer.Ordinal);
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>(StringComparer.Ordinal);
        private static readonly Dictionary<string, KeyCode[]> s_ButtonKeys = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
            { "Jump", new[] { KeyCode.Space } },
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter } },
            { "Cancel", new[] { KeyCode.Escape } }
        };

        private static Dictionary<string, KeyCode> s_KeyNames;

        public static Vector3 mousePosition { get; private set; }

        public static Vector2 mouseScrollDelta { get; private set; }

        public static string inputString { get; private set; } = string.Empty;

        public static bool mousePresent => true;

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

        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed)
            {
                s_Buttons.Add(buttonName);
            }
            else
            {
                s_Buttons.Remove(buttonName);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

        public static void SetMouseScrollDelta(Vector2 delta)
        {
            mouseScrollDelta = delta;
        }

        public static void SetInputString(string text)
        {
            inputString = text ?? string.Empty;
        }

        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key) && !s_PreviousKeys.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !s_Keys.Contains(key) && s_PreviousKeys.Contains(key);

        public static bool GetKey(string name) => GetKey(KeyFromName(name));

        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));

        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static bool GetButton(string buttonName) => Button(buttonName, s_Buttons, s_Keys);

        public static bool GetButtonDown(string buttonName) => Button(buttonName, s_Buttons, s_Keys) && !Button(buttonName, s_PreviousButtons, s_PreviousKeys);

        public static bool GetButtonUp(string buttonName) => !Button(buttonName, s_Buttons, s_Keys) && Button(buttonName, s_PreviousButtons, s_PreviousKeys);

        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (s_Axes.TryGetValue(axisName, out float value))
            {
                return value;
            }
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel":
                    return mouseScrollDelta.y;
                default:
                    return 0f;
            }
        }

        private static float KeyAxis(KeyCode a, KeyCode b) => s_Keys.Contains(a) || s_Keys.Contains(b) ? 1f : 0f;

        private static bool Button(string name, HashSet<string> buttons, HashSet<KeyCode> keys)
        {
            if (buttons.Contains(name))
            {
                return true;
            }
            if (s_ButtonKeys.TryGetValue(name, out KeyCode[] mapped))
            {
                foreach (KeyCode k in mapped)
                {
                    if (keys.Contains(k))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static KeyCode KeyFromName(string name)
        {
            if (s_KeyNames == null)
            {
                Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < 26; i++)
                {
                    names[((char)('a' + i)).ToString()] = KeyCode.A + i;
                }
                for (int i = 0; i < 10; i++)
                {
                    names[i.ToString()] = KeyCode.Alpha0 + i;
                    names["[" + i + "]"] = KeyCode.Keypad0 + i;
                }
                for (int i = 0; i < 15; i++)
                {
                    names["f" + (i + 1)] = KeyCode.F1 + i;
                }
                for (int i = 0; i < 7; i++)
                {
                    names["mouse " + i] = KeyCode.Mouse0 + i;
                }
                string[] words = { "up", "down", "right", "left", "space", "return", "enter", "escape", "backspace", "tab", "delete", "insert", "home", "end", "page up", "page down", "left shift", "right shift", "left ctrl", "right ctrl", "left alt", "right alt", "[+]", "[-]", "[*]", "[/]", "[.]" };
                KeyCode[] codes = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Space, KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Escape, KeyCode.Backspace, KeyCode.Tab, KeyCode.Delete, KeyCode.Insert, KeyCode.Home, KeyCode.End, KeyCode.PageUp, KeyCode.PageDown, KeyCode.LeftShift, KeyCode.RightShift, KeyCode.LeftControl, KeyCode.RightControl, KeyCode.LeftAlt, KeyCode.RightAlt, KeyCode.KeypadPlus, KeyCode.KeypadMinus, KeyCode.KeypadMultiply, KeyCode.KeypadDivide, KeyCode.KeypadPeriod };
                for (int i = 0; i < words.Length; i++)
                {
                    names[words[i]] = codes[i];
                }
                s_KeyNames = names;
            }
            if (!s_KeyNames.TryGetValue(name, out KeyCode key))
            {
                throw new ArgumentException("Input Key named: " + name + " is unknown");
            }
            return key;
        }

        internal static void EndFrame()
        {
            s_PreviousKeys.Clear();
            s_PreviousKeys.UnionWith(s_Keys);
            s_PreviousButtons.Clear();
            s_PreviousButtons.UnionWith(s_Buttons);
            mouseScrollDelta = Vector2.zero;
            inputString = string.Empty;
        }

        internal static void Reset()
        {
            s_Keys.Clear();
            s_PreviousKeys.Clear();
            s_Buttons.Clear();
            s_PreviousButtons.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
            inputString = string.Empty;
        }
    }
}
