// Stand-in for the Unity engine: physics and animation types as plain data holders (nothing simulates or animates),
// except AnimationCurve, which evaluates its keys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        RuntimeAnimatorController() { }
    }

    // Holds the parameters it is given; there are no states to play.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }

        /// <summary>
        /// Any id is accepted and stored here, so later reads see it; Unity warns when a parameter
        /// does not exist in the controller and stores nothing.
        /// </summary>
        public void SetBool(int id, bool value) => m_parameters[id] = value;
        public bool GetBool(int id) => m_parameters.TryGetValue(id, out var v) && (bool)v;
        // A trigger stays set until reset: no state machine consumes it here.
        public void SetTrigger(int id) => m_parameters[id] = true;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Cubic Hermite between the keys around t; clamped outside them.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 1;
            while (keys[i].time < t) i++;
            var a = keys[i - 1]; var b = keys[i];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }


    // Records playing and emission settings; there are no particles.
    public class ParticleSystem : Component
    {
        [NonSerialized] bool m_playing;
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying => m_playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_playing = true; if (withChildren) foreach (var p in Children()) p.m_playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_playing = false; if (withChildren) foreach (var p in Children()) p.m_playing = false; }
        public void Clear() { }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }
}
