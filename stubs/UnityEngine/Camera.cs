// Stand-in for UnityEngine's Camera (the Unity engine is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is rendered. A camera maps the world to the screen around its transform position: it looks
    // along +z, one world unit is half the screen height (as NGUI's UI camera sees its root), the screen
    // centre is the camera's x/y, and the screen z is the distance in front of the camera.
    public class Camera : Behaviour
    {
        private const float UnitsPerHalfScreen = 1f;

        private static readonly List<Camera> cameras = new List<Camera>();

        public Camera()
        {
            cameras.Add(this);
        }

        // The enabled cameras of active objects.
        public static Camera[] allCameras
        {
            get
            {
                cameras.RemoveAll(c => c == null);
                List<Camera> live = new List<Camera>();
                foreach (Camera camera in cameras)
                {
                    if (camera.enabled && camera.gameObject != null && camera.gameObject.activeInHierarchy)
                    {
                        live.Add(camera);
                    }
                }
                return live.ToArray();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = Eye();
            float scale = PixelsPerUnit();
            return new Vector3(
                Screen.width / 2f + (position.x - eye.x) * scale,
                Screen.height / 2f + (position.y - eye.y) * scale,
                position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = Eye();
            float scale = PixelsPerUnit();
            return new Vector3(
                eye.x + (position.x - Screen.width / 2f) / scale,
                eye.y + (position.y - Screen.height / 2f) / scale,
                eye.z + position.z);
        }

        // The ray from the screen point straight ahead (+z), starting at the camera's plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, Vector3.forward);
        }

        private Vector3 Eye()
        {
            return transform != null ? transform.position : Vector3.zero;
        }

        private static float PixelsPerUnit()
        {
            return Screen.height / (2f * UnitsPerHalfScreen);
        }
    }
}
