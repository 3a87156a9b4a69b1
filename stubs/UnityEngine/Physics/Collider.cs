// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider (Unity engine, not available here): world-space shapes from the transform.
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

        /// <summary>
        /// The box is always computed from the shape, even when the collider is disabled or its
        /// object is inactive, whereas Unity returns an empty bounding box in that case.
        /// </summary>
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
}
