// Stand-in for UnityEngine.Input: the mouse, touches and keys the host sets for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
        static readonly HashSet<string> s_Keys = new HashSet<string>(), s_KeysDown = new HashSet<string>(), s_KeysUp = new HashSet<string>();
        static Vector3 s_LastMouse;

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButton(int button) { return s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
        public static bool GetMouseButtonUp(int button) { return s_Up[button]; }

        /// <summary>
        /// Mouse button 0 stands in for a single touch, so this is only 0 or 1 whatever
        /// multiTouchEnabled says, whereas Unity counts real touches.
        /// </summary>
        public static int touchCount { get { return s_Held[0] || s_Down[0] || s_Up[0] ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            TouchPhase phase = s_Down[0] ? TouchPhase.Began : s_Up[0] ? TouchPhase.Ended : mousePosition != s_LastMouse ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = index, position = mousePosition, deltaPosition = mousePosition - s_LastMouse, phase = phase, tapCount = 1 };
        }

        /// <summary>
        /// An unknown key name gives false here, whereas Unity throws for a key name it does not
        /// know.
        /// </summary>
        public static bool GetKey(string name) { return s_Keys.Contains(name); }

        /// <summary>Host: the mouse button (0 = left, also the first touch) goes down this frame.</summary>
        public static void PressMouse(int button) { if (!s_Held[button]) { s_Held[button] = true; s_Down[button] = true; } }
        /// <summary>Host: the mouse button comes up this frame.</summary>
        public static void ReleaseMouse(int button) { if (s_Held[button] || s_Down[button]) { s_Held[button] = false; s_Up[button] = true; } }
        /// <summary>Host: a key (Unity's key name, e.g. "c", "escape") is held or released.</summary>
        public static void SetKey(string name, bool held)
        {
            if (held && s_Keys.Add(name)) s_KeysDown.Add(name);
            if (!held && s_Keys.Remove(name)) s_KeysUp.Add(name);
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) { s_Down[i] = false; s_Up[i] = false; }
            s_KeysDown.Clear(); s_KeysUp.Clear();
            s_LastMouse = mousePosition;
        }
    }
}
