// Stand-in for UnityEngine.Mathf (Unity engine, not available here): float maths helpers with Unity's semantics.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);

        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Max(params float[] values) => values.Length == 0 ? 0f : values.Max();

        public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);
        public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);
        public static float Clamp01(float value) => value < 0f ? 0f : (value > 1f ? 1f : value);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Repeat(float t, float length)
        {
            return Clamp(t - Floor(t / length) * length, 0f, length);
        }

        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }

        public static float DeltaAngle(float current, float target)
        {
            float d = Repeat(target - current, 360f);
            if (d > 180f) d -= 360f;
            return d;
        }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        }

        // Critically damped spring (exponential approximated by a cubic). Lands exactly on the target
        // (velocity 0) once a step would overshoot it or ends within a tiny distance of it.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            // Unity has no such early exit: with current equal to target and a nonzero velocity it
            // still steps away. This stub zeroes the velocity and returns target.
            if (current == target)
            {
                currentVelocity = 0f;
                return target;
            }
            if (deltaTime <= 0f) return current;
            // Unity snaps to the target only on overshoot. Snapping within this tiny distance
            // happens only in this stub.
            float tiny = 1e-5f * Max(1f, Math.Abs(target));
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float offset = current - target;
            float maxOffset = maxSpeed * smoothTime;
            offset = Clamp(offset, -maxOffset, maxOffset);
            float goal = current - offset;
            float impulse = (currentVelocity + omega * offset) * deltaTime;
            float velocity = (currentVelocity - omega * impulse) * decay;
            float result = goal + (offset + impulse) * decay;
            bool wasBelow = target > current;
            if (wasBelow == (result >= target) || Math.Abs(result - target) <= tiny)
            {
                currentVelocity = 0f;
                return target;
            }
            currentVelocity = velocity;
            return result;
        }

        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDampAngle(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        }

        // Shortest way round. When current already matches target (mod 360, within 1e-4 degrees, e.g.
        // after an euler-angle round trip) current itself is returned so callers see no change.
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            float delta = DeltaAngle(current, target);
            // Unity has no such early exit: it always passes current + DeltaAngle to SmoothDamp,
            // even for a difference this small.
            if (Math.Abs(delta) <= 1e-4f)
            {
                currentVelocity = 0f;
                return current;
            }
            return SmoothDamp(current, current + delta, ref currentVelocity, smoothTime, maxSpeed, deltaTime);
        }
    }
}
