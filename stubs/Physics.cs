// Stand-in for the Unity engine's camera and physics (Camera, Ray, Physics.Raycast, colliders,
// CharacterController on a ground plane at y = 0); written for this project's stand-in, not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera: pixelWidth x pixelHeight pixels show 2 * orthographicSize units of height.</summary>
    public class Camera : Behaviour
    {
        public int pixelWidth = 800;
        public int pixelHeight = 600;
        public float orthographicSize = 5f;

        public static Camera main => Engine.objects.ToList()
            .Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        private float PixelsPerUnit => pixelHeight / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(pixelWidth / 2f + local.x * PixelsPerUnit, pixelHeight / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            var local = new Vector3((screenPoint.x - pixelWidth / 2f) / PixelsPerUnit, (screenPoint.y - pixelHeight / 2f) / PixelsPerUnit, 0);
            return new Ray(transform.TransformPoint(local), transform.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);

        /// <summary>The nearest hit among active box colliders on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float nearest = maxDistance;
            // Only enabled BoxColliders are tested, so a CharacterController is never hit, unlike
            // in Unity.
            foreach (BoxCollider box in Engine.objects.ToList().Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.GetComponents<BoxCollider>()).Where(b => b.enabled))
            {
                if (box.Intersect(ray, out float distance) && distance <= nearest)
                {
                    nearest = distance;
                    hit = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = box };
                }
            }
            return hit.collider != null;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box around the transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation and scale; Unity's BoxCollider turns and scales
        /// with the transform.
        /// </summary>
        private Vector3 Min => transform.position + center - size / 2f;
        private Vector3 Max => transform.position + center + size / 2f;

        internal bool Contains(Vector3 p) =>
            p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y && p.z >= Min.z && p.z <= Max.z;

        internal bool Intersect(Ray ray, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { Min.x, Min.y, Min.z };
            float[] max = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i];
                float t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray starting inside the box hits at distance 0; Unity's Raycast does not report
            // colliders that contain its origin.
            distance = near;
            return near <= far;
        }
    }

    /// <summary>Moves its transform; the ground plane y = 0 stops it and makes it grounded.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Only the plane y = 0 blocks the motion; Unity's Move is also stopped by other colliders,
        /// and it returns collision flags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded) p.y = 0f;
            transform.position = p;
        }
    }
}
