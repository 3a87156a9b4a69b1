// Stand-in for UnityEngine.Camera (Unity engine, not available here): perspective projection through the camera's transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public float nearClipPlane = 0.3f;

        public float depth;

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        // From the screen size.
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                // Unity returns null when no enabled camera is tagged MainCamera; here it falls
                // back instead, and because allCameras is sorted by depth that fallback is the
                // enabled camera with the lowest depth.
                Camera[] cameras = allCameras;
                foreach (Camera c in cameras)
                {
                    if (c.gameObject.tag == "MainCamera")
                        return c;
                }
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var result = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c != null && c.isActiveAndEnabled)
                        result.Add(c);
                }
                result.Sort((a, b) => a.depth.CompareTo(b.depth));
                return result.ToArray();
            }
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x * 2f - 1f) * tan * aspect, (position.y * 2f - 1f) * tan, 1f);
            Vector3 direction = (transform.rotation * local).normalized;
            Vector3 origin = transform.position + transform.rotation * (local * nearClipPlane);
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / System.Math.Max(pixelWidth, 1), position.y / System.Math.Max(pixelHeight, 1), position.z));
        }
    }
}
