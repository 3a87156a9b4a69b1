// Stand-in for UnityEngine.Physics, RaycastHit, QueryTriggerInteraction (Unity engine, not available here): simple real raycasts, overlaps and trigger events.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        private Collider m_Collider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider => m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }
    }

    // Trigger rule: a pair of live colliders on different bodies raises OnTriggerEnter/Stay/Exit when
    // at least one is a trigger and at least one is "dynamic": it has a Rigidbody or a
    // CharacterController on itself or a parent (Unity's rule), or a NavMeshAgent there (stand-in:
    // the agent moves its transform as a kinematic body would).
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        private static readonly List<Collider> s_Colliders = new List<Collider>();
        private static readonly HashSet<Collider> s_Registered = new HashSet<Collider>(RefComparer.Instance);
        private static List<Pair> s_Pairs = new List<Pair>();

        static Physics()
        {
            EngineLoop.OnReset += ResetState;
        }

        public static Vector3 gravity { get; set; } = DefaultGravity;

        public static bool queriesHitTriggers { get; set; } = true;

        internal static void Register(Collider collider)
        {
            if (s_Registered.Add(collider))
                s_Colliders.Add(collider);
        }

        internal static void Unregister(Collider collider)
        {
            if (s_Registered.Remove(collider))
                s_Colliders.Remove(collider);
        }

        private static void ResetState()
        {
            s_Colliders.Clear();
            s_Registered.Clear();
            s_Pairs.Clear();
            gravity = DefaultGravity;
            queriesHitTriggers = true;
        }

        // Snapshot of the colliders taking part now (enabled, on active live objects).
        internal static List<Collider> LiveColliders()
        {
            var result = new List<Collider>(s_Colliders.Count);
            foreach (Collider c in s_Colliders)
            {
                if (c.IsLive)
                    result.Add(c);
            }
            return result;
        }

        private static bool Passes(Collider c, int layerMask, QueryTriggerInteraction query)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
                return false;
            if (!c.isTrigger)
                return true;
            return query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-12f || maxDistance < 0f)
                return hits;
            Vector3 d = direction / len;
            foreach (Collider c in LiveColliders())
            {
                if (!Passes(c, layerMask, query))
                    continue;
                if (c.GetShape().Raycast(origin, d, maxDistance, out float t, out Vector3 n))
                    hits.Add(new RaycastHit(c, origin + d * t, n, t));
            }
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit h in Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (!found || h.distance < hitInfo.distance)
                    hitInfo = h;
                found = true;
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // Unity leaves the order unspecified; this stand-in returns the farthest hit first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hits.Sort((a, b) => b.distance.CompareTo(a.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            PhysicsShape sphere = PhysicsShape.Rounded(position, position, radius);
            var result = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (Passes(c, layerMask, queryTriggerInteraction) && PhysicsShape.Overlap(sphere, c.GetShape()))
                    result.Add(c);
            }
            return result.ToArray();
        }

        internal static bool IsDynamic(Collider c)
        {
            return c is CharacterController || c.GetComponentInParent<Rigidbody>() != null
                || c.GetComponentInParent<CharacterController>() != null || c.GetComponentInParent<AI.NavMeshAgent>() != null;
        }

        private static bool SameBody(Collider a, Collider b)
        {
            if (a.gameObject == b.gameObject)
                return true;
            Rigidbody ra = a.attachedRigidbody;
            return ra != null && ReferenceEquals(ra, b.attachedRigidbody);
        }

        // Called by the engine loop once per fixed step: raises trigger messages from overlaps.
        public static void Simulate(float step)
        {
            // The step argument is not used, and this method moves nothing. Only trigger overlaps
            // are evaluated, with no bodies advanced and no contacts resolved, unlike Unity's
            // Physics.Simulate, which advances the simulation by that step.
            List<Collider> live = LiveColliders();
            var shapes = new PhysicsShape[live.Count];
            var boxes = new Bounds[live.Count];
            var dynamic = new bool[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].GetShape();
                boxes[i] = shapes[i].GetBounds();
                dynamic[i] = IsDynamic(live[i]);
            }
            var current = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // Pairs where neither collider is a trigger are skipped. So no
                    // OnCollisionEnter, OnCollisionStay or OnCollisionExit messages are ever
                    // raised, which Unity sends when solid colliders with a body touch.
                    if (!live[i].isTrigger && !live[j].isTrigger)
                        continue;
                    if ((!dynamic[i] && !dynamic[j]) || !boxes[i].Intersects(boxes[j]) || SameBody(live[i], live[j]))
                        continue;
                    if (PhysicsShape.Overlap(shapes[i], shapes[j]))
                        current.Add(new Pair(live[i], live[j]));
                }
            }
            var previous = new HashSet<Pair>(s_Pairs);
            var now = new HashSet<Pair>(current);
            List<Pair> old = s_Pairs;
            s_Pairs = current;
            foreach (Pair p in old)
            {
                // A pair also ends here when one of its colliders is disabled, deactivated or
                // destroyed, because it drops out of the live list. The other side still receives
                // OnTriggerExit, whereas Unity sends no exit message in that case.
                if (!now.Contains(p))
                    Send("OnTriggerExit", p);
            }
            foreach (Pair p in current)
                Send(previous.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p);
        }

        private static void Send(string message, Pair p)
        {
            SendTo(p.A, p.B, message);
            SendTo(p.B, p.A, message);
        }

        private static void SendTo(Collider target, Collider other, string message)
        {
            if (target == null || target.gameObject == null || !target.gameObject.activeInHierarchy)
                return;
            target.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = target.attachedRigidbody;
            if (body != null && body.gameObject != target.gameObject && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider A;
            public readonly Collider B;

            public Pair(Collider a, Collider b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Pair other) => ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B);

            public override bool Equals(object obj) => obj is Pair p && Equals(p);

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) * 31 + RuntimeHelpers.GetHashCode(B);
        }

        private sealed class RefComparer : IEqualityComparer<Collider>
        {
            public static readonly RefComparer Instance = new RefComparer();

            public bool Equals(Collider x, Collider y) => ReferenceEquals(x, y);

            public int GetHashCode(Collider obj) => RuntimeHelpers.GetHashCode(obj);
        }
    }
}
