// Stand-in for UnityEngine.Camera: orthographic mapping between screen, viewport and world; renders nothing.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// Read-only and always screen width over height, whereas Unity lets aspect be assigned to
        /// override it.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ;
            }
        }
        public static Camera[] allCameras
        {
            get { return FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
        }

        float HalfWidth { get { return orthographicSize * aspect; } }

        /// <summary>
        /// Only orthographic mapping exists here, whereas Unity cameras start in perspective mode.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * HalfWidth, (v.y - 0.5f) * 2f * orthographicSize, v.z);
            return transform.TransformPoint(new Vector3(local.x / NonZero(transform.lossyScale.x), local.y / NonZero(transform.lossyScale.y), local.z / NonZero(transform.lossyScale.z)));
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 local = Vector3.Scale(transform.InverseTransformPoint(w), transform.lossyScale);
            return new Vector3(local.x / (2f * HalfWidth) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }
        static float NonZero(float f) { return f == 0f ? 1f : f; }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
        }
    }
}
