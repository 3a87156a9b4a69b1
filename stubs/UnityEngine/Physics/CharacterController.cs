// Stand-in for UnityEngine.CharacterController, CollisionFlags, Rigidbody (Unity engine, not available here): an upright capsule moved with push-out collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class CharacterController : Collider
    {
        public float height = 2f;

        public float radius = 0.5f;

        public Vector3 center = Vector3.zero;

        public float stepOffset = 0.3f;

        public float slopeLimit = 45f;

        public bool detectCollisions = true;

        public bool isGrounded { get; private set; }

        // The capsule stays upright whatever the rotation; the offset from the transform follows it.
        internal override PhysicsShape GetShape() => ShapeAt(transform.position, transform.TransformPoint(center) - transform.position);

        private PhysicsShape ShapeAt(Vector3 position, Vector3 offset)
        {
            Vector3 s = transform.lossyScale;
            float r = Math.Abs(radius) * MaxAbs(s.x, s.z);
            float half = Math.Max(Math.Abs(height * s.y) * 0.5f - r, 0f);
            Vector3 c = position + offset;
            return PhysicsShape.Rounded(c - Vector3.up * half, c + Vector3.up * half, r);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!IsLive)
                return CollisionFlags.None;
            Vector3 start = transform.position;
            Vector3 offset = transform.TransformPoint(center) - start;
            float r = GetShape().Radius;
            // Motion is split into ceil(length / max(radius / 2, 0.01)) sub-steps clamped to
            // 1..64, each followed by up to four push-out passes over an obstacle list taken once
            // per call, instead of the swept collide-and-slide of Unity's controller; for example
            // motion of length 10 with radius 0.5 gives 10 / 0.25 = 40 steps of 0.25.
            int steps = Mathf.Clamp(Mathf.CeilToInt(motion.magnitude / Math.Max(r * 0.5f, 0.01f)), 1, 64);
            Vector3 step = motion / steps;
            List<Collider> obstacles = Obstacles();
            float walkable = Mathf.Cos(Mathf.Clamp(slopeLimit, 0f, 89f) * Mathf.Deg2Rad);
            CollisionFlags flags = CollisionFlags.None;
            Vector3 pos = start;
            for (int i = 0; i < steps; i++)
            {
                pos += step;
                for (int pass = 0; pass < 4; pass++)
                {
                    bool pushed = false;
                    foreach (Collider c in obstacles)
                    {
                        PhysicsShape me = ShapeAt(pos, offset);
                        PhysicsShape it = c.GetShape();
                        if (!Push(me, it, out Vector3 n, out float depth, out Vector3 contact))
                            continue;
                        pushed = true;
                        float feet = me.A.y - me.Radius;
                        if (n.y >= walkable || (n.y > 0f && contact.y - feet <= stepOffset && isGrounded))
                        {
                            // Floors and low steps lift the capsule straight up until it rests on them.
                            float reach = me.Radius + it.Radius;
                            Vector3 h = me.A - contact;
                            h.y = 0f;
                            float lift = h.sqrMagnitude < reach * reach ? contact.y + Mathf.Sqrt(reach * reach - h.sqrMagnitude) - me.A.y : 0f;
                            pos.y += lift > 0f ? lift : depth / Math.Max(n.y, 0.05f);
                            flags |= CollisionFlags.Below;
                        }
                        else
                        {
                            pos += n * depth;
                            flags |= n.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
                        }
                    }
                    if (!pushed)
                        break;
                }
            }
            transform.position = pos;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }

        private List<Collider> Obstacles()
        {
            var result = new List<Collider>();
            foreach (Collider c in Physics.LiveColliders())
            {
                if (c.isTrigger || ReferenceEquals(c, this) || IsInside(c.transform))
                    continue;
                if (c is CharacterController other && !other.detectCollisions)
                    continue;
                result.Add(c);
            }
            return result;
        }

        private bool IsInside(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (t == transform)
                    return true;
            }
            return false;
        }

        // Direction and depth that push the capsule out of the obstacle.
        private static bool Push(PhysicsShape me, PhysicsShape other, out Vector3 normal, out float depth, out Vector3 contact)
        {
            other.ClosestToSegment(me.A, me.B, out Vector3 p, out Vector3 q);
            contact = q;
            float reach = me.Radius + other.Radius;
            Vector3 d = p - q;
            float dist = d.magnitude;
            normal = Vector3.up;
            depth = 0f;
            if (dist >= reach - 1e-6f)
                return false;
            if (dist > 1e-6f)
            {
                normal = d / dist;
                depth = reach - dist;
                return true;
            }
            if (!other.IsBox)
            {
                Vector3 away = me.Center - other.Center;
                normal = away.sqrMagnitude > 1e-12f ? away.normalized : Vector3.up;
                depth = reach;
                return true;
            }
            // The capsule's core is inside the box: leave through the nearest face.
            Vector3 l = other.ToLocal(p);
            float[] gap = { other.Half.x - Math.Abs(l.x), other.Half.y - Math.Abs(l.y), other.Half.z - Math.Abs(l.z) };
            int axis = gap[1] <= gap[0] && gap[1] <= gap[2] ? 1 : gap[0] <= gap[2] ? 0 : 2;
            Vector3 local = Vector3.zero;
            float sign = (axis == 0 ? l.x : axis == 1 ? l.y : l.z) >= 0f ? 1f : -1f;
            if (axis == 0) local.x = sign;
            else if (axis == 1) local.y = sign;
            else local.z = sign;
            normal = other.Rotation * local;
            depth = gap[axis] + me.Radius;
            return true;
        }
    }

    // Holds its settings; motion is not integrated (the game moves bodies through CharacterController
    // and NavMeshAgent). Its presence makes colliders "dynamic" for trigger events.
    public class Rigidbody : Component
    {
    }
}
