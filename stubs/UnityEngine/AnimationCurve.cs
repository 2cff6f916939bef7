// A plain stand-in for the Unity engine: AnimationCurve and Keyframe, evaluated by Hermite interpolation
// between keyframes with their tangents (clamped outside the first and last key).
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyframes;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys
        {
            get { return (Keyframe[])keyframes.Clone(); }
            set { keyframes = (Keyframe[])value.Clone(); Array.Sort(keyframes, (a, b) => a.time.CompareTo(b.time)); }
        }
        public int length { get { return keyframes.Length; } }
        public Keyframe this[int index] { get { return keyframes[index]; } }

        public float Evaluate(float time)
        {
            if (keyframes.Length == 0) return 0f;
            Keyframe first = keyframes[0], last = keyframes[keyframes.Length - 1];
            // Before the first key and after the last, this stub always returns the end key's
            // value. Unity instead follows the curve's preWrapMode and postWrapMode, which this
            // stub does not have.
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;
            int i = 1;
            while (keyframes[i].time < time) i++;
            Keyframe k0 = keyframes[i - 1], k1 = keyframes[i];
            float dt = k1.time - k0.time;
            float t = (time - k0.time) / dt;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
