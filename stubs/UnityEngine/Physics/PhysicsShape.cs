// Stand-in helper for the Unity engine's physics (not available here): world-space collider shapes and their geometry.
using System;

namespace UnityEngine
{
    // A box (oriented, Half = half extents) or a rounded shape: the segment A..B swept by Radius
    // (a sphere when A == B, a capsule otherwise).
    internal struct PhysicsShape
    {
        public bool IsBox;
        public Vector3 Center;
        public Quaternion Rotation;
        public Vector3 Half;
        public Vector3 A;
        public Vector3 B;
        public float Radius;

        public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 half)
        {
            return new PhysicsShape { IsBox = true, Center = center, Rotation = rotation, Half = half, A = center, B = center };
        }

        public static PhysicsShape Rounded(Vector3 a, Vector3 b, float radius)
        {
            return new PhysicsShape { Center = (a + b) * 0.5f, Rotation = Quaternion.identity, A = a, B = b, Radius = radius };
        }

        public Bounds GetBounds()
        {
            if (!IsBox)
            {
                Vector3 r = new Vector3(Radius, Radius, Radius);
                Vector3 min = Vector3.Min(A, B) - r;
                Vector3 max = Vector3.Max(A, B) + r;
                return new Bounds((min + max) * 0.5f, max - min);
            }
            Vector3 ax = Rotation * new Vector3(Half.x, 0f, 0f);
            Vector3 ay = Rotation * new Vector3(0f, Half.y, 0f);
            Vector3 az = Rotation * new Vector3(0f, 0f, Half.z);
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(Center, ext * 2f);
        }

        public Vector3 ToLocal(Vector3 p) => Quaternion.Inverse(Rotation) * (p - Center);

        public Vector3 ClosestOnBox(Vector3 p)
        {
            Vector3 l = ToLocal(p);
            l = new Vector3(Mathf.Clamp(l.x, -Half.x, Half.x), Mathf.Clamp(l.y, -Half.y, Half.y), Mathf.Clamp(l.z, -Half.z, Half.z));
            return Center + Rotation * l;
        }

        // Point of the shape nearest to p (p itself when inside).
        public Vector3 ClosestPoint(Vector3 p)
        {
            if (IsBox)
                return ClosestOnBox(p);
            Vector3 c = ClosestOnSegment(A, B, p);
            Vector3 d = p - c;
            float m = d.magnitude;
            return m <= Radius ? p : c + d * (Radius / m);
        }

        public bool Contains(Vector3 p)
        {
            if (IsBox)
            {
                Vector3 l = ToLocal(p);
                return Math.Abs(l.x) <= Half.x && Math.Abs(l.y) <= Half.y && Math.Abs(l.z) <= Half.z;
            }
            return (p - ClosestOnSegment(A, B, p)).sqrMagnitude <= Radius * Radius;
        }

        public static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = Vector3.Dot(ab, ab);
            if (len < 1e-12f)
                return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        // Closest points between segments p1..q1 and p2..q2 (either may be a point).
        public static void ClosestSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a < 1e-12f && e < 1e-12f)
            {
                c1 = p1;
                c2 = p2;
                return;
            }
            if (a < 1e-12f)
            {
                s = 0f;
                t = Mathf.Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1e-12f)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-c / a);
                }
                else
                {
                    float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                    s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Mathf.Clamp01(-c / a);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Mathf.Clamp01((b - c) / a);
                    }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        // Closest points between the segment a..b and this shape's core (box, or its own segment).
        public void ClosestToSegment(Vector3 a, Vector3 b, out Vector3 onSegment, out Vector3 onCore)
        {
            if (!IsBox)
            {
                ClosestSegmentSegment(a, b, A, B, out onSegment, out onCore);
                return;
            }
            // Alternating projections between two convex sets converge to their closest points.
            onSegment = ClosestOnSegment(a, b, Center);
            onCore = ClosestOnBox(onSegment);
            // At most 16 rounds of alternating projection are run, so when they have not settled
            // (a segment nearly parallel to a box face, say) the closest points, and the
            // capsule-box Overlap built on them, are approximate, unlike Unity's physics engine,
            // which computes segment-box distance directly.
            for (int i = 0; i < 16; i++)
            {
                Vector3 s = ClosestOnSegment(a, b, onCore);
                Vector3 c = ClosestOnBox(s);
                bool done = (s - onSegment).sqrMagnitude < 1e-12f && (c - onCore).sqrMagnitude < 1e-12f;
                onSegment = s;
                onCore = c;
                if (done)
                    break;
            }
        }

        public static bool Overlap(PhysicsShape x, PhysicsShape y)
        {
            if (x.IsBox && y.IsBox)
                return BoxBox(x, y);
            if (x.IsBox)
            {
                PhysicsShape t = x;
                x = y;
                y = t;
            }
            y.ClosestToSegment(x.A, x.B, out Vector3 p, out Vector3 q);
            float r = x.Radius + y.Radius;
            return (p - q).sqrMagnitude <= r * r;
        }

        private static float Comp(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        private static Vector3 Axis(Quaternion q, int i) => q * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);

        private static bool BoxBox(PhysicsShape a, PhysicsShape b)
        {
            Vector3 t = b.Center - a.Center;
            for (int i = 0; i < 15; i++)
            {
                Vector3 l;
                if (i < 3)
                    l = Axis(a.Rotation, i);
                else if (i < 6)
                    l = Axis(b.Rotation, i - 3);
                else
                    l = Vector3.Cross(Axis(a.Rotation, (i - 6) / 3), Axis(b.Rotation, (i - 6) % 3));
                if (l.sqrMagnitude < 1e-10f)
                    continue;
                float ra = 0f, rb = 0f;
                for (int k = 0; k < 3; k++)
                {
                    ra += Math.Abs(Vector3.Dot(Axis(a.Rotation, k), l)) * Comp(a.Half, k);
                    rb += Math.Abs(Vector3.Dot(Axis(b.Rotation, k), l)) * Comp(b.Half, k);
                }
                if (Math.Abs(Vector3.Dot(t, l)) > ra + rb)
                    return false;
            }
            return true;
        }

        // Ray (unit direction d) entering the shape from outside within maxDistance.
        public bool Raycast(Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (Contains(o))
                return false;
            float best = float.PositiveInfinity;
            if (IsBox)
            {
                Vector3 lo = ToLocal(o), ld = Quaternion.Inverse(Rotation) * d;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float oi = Comp(lo, i), di = Comp(ld, i), h = Comp(Half, i);
                    if (Math.Abs(di) < 1e-12f)
                    {
                        if (Math.Abs(oi) > h)
                            return false;
                        continue;
                    }
                    float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                    if (t1 > t2)
                    {
                        float s = t1;
                        t1 = t2;
                        t2 = s;
                    }
                    if (t1 > tmin)
                    {
                        tmin = t1;
                        axis = i;
                    }
                    tmax = Math.Min(tmax, t2);
                }
                if (axis < 0 || tmin > tmax || tmin < 0f || tmin > maxDistance)
                    return false;
                Vector3 n = Vector3.zero;
                float sign = Comp(ld, axis) > 0f ? -1f : 1f;
                if (axis == 0) n.x = sign;
                else if (axis == 1) n.y = sign;
                else n.z = sign;
                distance = tmin;
                normal = Rotation * n;
                return true;
            }
            SphereHit(o, d, A, ref best);
            SphereHit(o, d, B, ref best);
            Vector3 ba = B - A, oa = o - A;
            float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa);
            float qa = baba - bard * bard;
            if (baba > 1e-12f && qa > 1e-12f)
            {
                float qb = baba * Vector3.Dot(oa, d) - baoa * bard;
                float qc = baba * Vector3.Dot(oa, oa) - baoa * baoa - Radius * Radius * baba;
                float h = qb * qb - qa * qc;
                if (h >= 0f)
                {
                    float t = (-qb - Mathf.Sqrt(h)) / qa;
                    float y = baoa + t * bard;
                    if (t >= 0f && y > 0f && y < baba && t < best)
                        best = t;
                }
            }
            if (best > maxDistance)
                return false;
            distance = best;
            Vector3 p = o + d * best;
            normal = (p - ClosestOnSegment(A, B, p)).normalized;
            return true;
        }

        private void SphereHit(Vector3 o, Vector3 d, Vector3 c, ref float best)
        {
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - Radius * Radius;
            float h = b * b - cc;
            if (h < 0f)
                return;
            float t = -b - Mathf.Sqrt(h);
            if (t >= 0f && t < best)
                best = t;
        }
    }
}
