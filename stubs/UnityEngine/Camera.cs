// Stand-in for UnityEngine.Camera (Unity engine): a perspective camera along its forward; Camera.main is the first active enabled one (a placeholder if none).
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Ignores the MainCamera tag and never gives null, unlike Unity's, which needs that tag
        /// and otherwise returns null.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled) ?? (Camera)UnityHost.CreateScenePlaceholder(typeof(Camera));

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfSize = Perspective.HalfSize(fieldOfView, local.z);
            return new Vector3(0.5f + local.x / (2f * halfSize.x), 0.5f + local.y / (2f * halfSize.y), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var halfSize = Perspective.HalfSize(fieldOfView, position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * halfSize.x, (position.y - 0.5f) * 2f * halfSize.y, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
