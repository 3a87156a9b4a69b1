// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider (Unity engine, not available here): world-space shapes from the transform.
using System;

namespace UnityEngine
{
    // Abstract here so that [RequireComponent(typeof(Collider))] adds nothing by itself.
    public abstract class Collider : Component
    {
        protected Collider()
        {
            Physics.Register(this);
        }

        public bool enabled = true;

        public bool isTrigger;

        public Rigidbody attachedRigidbody => gameObject == null ? null : GetComponentInParent<Rigidbody>();

        public Bounds bounds => GetShape().GetBounds();

        public Vector3 ClosestPoint(Vector3 position) => GetShape().ClosestPoint(position);

        internal abstract PhysicsShape GetShape();

        // Enabled, on a live active GameObject: takes part in queries and triggers.
        internal bool IsLive => this != null && enabled && gameObject != null && gameObject.activeInHierarchy;

        internal static float MaxAbs(float a, float b) => Math.Max(Math.Abs(a), Math.Abs(b));

        private void Awake()
        {
            Physics.Register(this);
        }

        private void OnEnable()
        {
            Physics.Register(this);
        }

        private void OnDestroy()
        {
            Physics.Unregister(this);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;

        public Vector3 size = Vector3.one;

        internal override PhysicsShape GetShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            return PhysicsShape.Box(transform.TransformPoint(center), transform.rotation, half);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;

        public float radius = 0.5f;

        internal override PhysicsShape GetShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            return PhysicsShape.Rounded(c, c, Math.Abs(radius) * MaxAbs(s.x, MaxAbs(s.y, s.z)));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;

        public float radius = 0.5f;

        public float height = 2f;

        // 0 = X, 1 = Y, 2 = Z axis of the transform.
        public int direction = 1;

        internal override PhysicsShape GetShape()
        {
            Vector3 s = transform.lossyScale;
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float across = direction == 0 ? MaxAbs(s.y, s.z) : direction == 2 ? MaxAbs(s.x, s.y) : MaxAbs(s.x, s.z);
            float r = Math.Abs(radius) * across;
            float half = Math.Max(Math.Abs(height * along) * 0.5f - r, 0f);
            Vector3 c = transform.TransformPoint(center);
            Vector3 w = transform.rotation * axis * half;
            return PhysicsShape.Rounded(c - w, c + w, r);
        }
    }
}
