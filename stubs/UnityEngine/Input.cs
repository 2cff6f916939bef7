// A plain stand-in for the Unity engine: Input (keys, mouse and touches as the host sets them).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }

        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKey(KeyCode key) { return heldThisFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return heldThisFrame.Contains(key) && !heldLastFrame.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        internal static void Set(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        internal static void SetTouches(Touch[] touches) { touchList = touches ?? new Touch[0]; touchesFresh = true; }
        static bool touchesFresh;

        // At the start of each frame: what the host holds now becomes this frame's state. Touches the host
        // set last frame go on as in Unity: a Began or Moved touch is Stationary, an Ended or Canceled one is gone.
        internal static void NextFrame()
        {
            if (!touchesFresh)
            {
                List<Touch> next = new List<Touch>();
                foreach (Touch t in touchList)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    Touch n = t;
                    n.phase = TouchPhase.Stationary;
                    n.deltaPosition = Vector2.zero;
                    next.Add(n);
                }
                touchList = next.ToArray();
            }
            touchesFresh = false;
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(heldThisFrame);
            heldThisFrame.Clear();
            heldThisFrame.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            heldThisFrame.Clear();
            touchList = new Touch[0];
            touchesFresh = false;
            mousePosition = Vector3.zero;
        }
    }
}
