// Stand-in for UnityEngine's Camera (Unity engine, not available here): orthographic screen <-> world maths.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        internal Camera()
        {
            all.Add(this);
        }

        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Always reports orthographic and ignores the setter, unlike Unity, where a camera can be
        /// switched to perspective projection.
        /// </summary>
        public bool orthographic
        {
            get { return true; }
            set { }
        }

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        // First enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.isDestroyed);
                foreach (Camera camera in all)
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // The camera's pose without scale; camera space looks down -z like Unity's.
        private Matrix4x4 CameraToWorldPose()
        {
            return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.identity;
                flip.m22 = -1f;
                return flip * CameraToWorldPose().inverse;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        private Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * aspect;
            var local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return CameraToWorldPose().MultiplyPoint3x4(local);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = CameraToWorldPose().inverse.MultiplyPoint3x4(position);
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * aspect;
            Rect r = pixelRect;
            return new Vector3(r.x + (local.x / halfWidth + 1f) * 0.5f * r.width,
                               r.y + (local.y / halfHeight + 1f) * 0.5f * r.height, local.z);
        }
    }
}
