// Stand-in for UnityEngine.AnimationCurve, Keyframe and WrapMode (Unity engine, not available here): piecewise cubic Hermite curve over sorted keys.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WrapMode also has Default, Once and Clamp; only Loop, PingPong and ClampForever
    /// exist in this stub.
    /// </summary>
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public int length => keys == null ? 0 : keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public float Evaluate(float time)
        {
            int n = length;
            if (n == 0) return 0f;
            if (n == 1) return keys[0].value;
            float start = keys[0].time, end = keys[n - 1].time, span = end - start;
            if (time < start) time = Wrap(time, start, span, preWrapMode);
            else if (time > end) time = Wrap(time, start, span, postWrapMode);
            if (time <= start) return keys[0].value;
            if (time >= end) return keys[n - 1].value;
            int i = 0;
            while (i < n - 2 && time >= keys[i + 1].time) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }

        private static float Wrap(float time, float start, float span, WrapMode mode)
        {
            if (span <= 0f) return start;
            if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, span);
            if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, span);
            return time;
        }
    }
}
