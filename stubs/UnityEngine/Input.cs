// Stand-in for UnityEngine's Input (the Unity engine is not rebuilt here).
// A headless device has no keys; its screen is touched only by HeadlessEngine.TouchScreen, for one frame, and its
// mouse is where HeadlessEngine.MousePosition puts it.
using System;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Touch[] NoTouches = new Touch[0];
        internal static Touch[] touches = NoTouches;

        public static Vector3 mousePosition
        {
            get { return HeadlessEngine.MousePosition; }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touches[index];
        }
    }
}
