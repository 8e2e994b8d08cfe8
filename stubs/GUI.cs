// Stand-in for the Unity engine's immediate-mode GUI and input (UnityEngine.GUI, GUIStyle, GUIStyleState,
// Event, Input, KeyCode): GUI calls are recorded for the player's screen dump, buttons answer the typed
// mouse commands, and Input reads the state the player sets for each frame.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class Event
    {
        public Vector2 mousePosition;
        public static Event current { get; } = new Event();
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Minus, Equals, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5,
        Alpha6, Alpha7, Alpha8, Alpha9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        internal static Vector2 pointer = new Vector2(Screen.width / 2, Screen.height / 2);
        internal static readonly bool[] held = new bool[3], released = new bool[3];
        internal static Vector2 move;
        internal static float wheel;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// Clears what lasts only one frame.
        internal static void EndFrame()
        {
            Array.Clear(released, 0, 3);
            move = Vector2.zero;
            wheel = 0f;
            keysUp.Clear();
        }

        internal static KeyCode Key(string name) =>
            name == "=" ? KeyCode.Equals : name == "-" ? KeyCode.Minus
            : Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;

        public static Vector3 mousePosition => new Vector3(pointer.x, Screen.height - pointer.y, 0f);
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonUp(int button) => released[button];
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetKeyUp(string name) => keysUp.Contains(Key(name));
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? move.x * 0.1f : axisName == "Mouse Y" ? -move.y * 0.1f : axisName == "Mouse ScrollWheel" ? wheel : 0f;
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;
        internal static List<string> drawn = new List<string>();
        static bool clickTaken;

        internal static void BeginFrame()
        {
            drawn = new List<string>();
            clickTaken = false;
            depth = 0;
            color = Color.white;
            Event.current.mousePosition = Input.pointer;
        }

        static string Place(Rect r) => string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", r.x, r.y, r.width, r.height);
        static string Quote(string text) => "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
        static string Show(Texture t) => t.name.Length > 0 ? t.name : t.width + "x" + t.height;
        static string Alpha => color.a < 1f ? string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", color.a) : "";

        public static void Label(Rect position, string text) => drawn.Add("label " + Quote(text) + " " + Place(position));
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            drawn.Add("field " + Quote(text) + " " + Place(position));
            return text;
        }
        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null) drawn.Add("texture " + Show(image) + " " + Place(position) + Alpha);
        }

        /// True in the frame the left button is released over it; the first button drawn there takes the click.
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            drawn.Add("button " + Place(position) + (image != null ? " " + Show(image) : ""));
            if (clickTaken || !Input.released[0] || !position.Contains(Input.pointer)) return false;
            return clickTaken = true;
        }

        /// True every frame the left button is held over it.
        public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
        {
            drawn.Add("repeat button " + Place(position) + (image != null ? " " + Show(image) : ""));
            return Input.held[0] && position.Contains(Input.pointer);
        }
    }
}
