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
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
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
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; } }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => m_parameters[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => m_parameters.TryGetValue(id, out var v) && (bool)v;
        public void SetFloat(string name, float value) => m_parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => m_parameters.TryGetValue(StringToHash(name), out var v) ? (float)v : 0f;
        // A trigger stays set until reset: no state machine consumes it here.
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_parameters[id] = true;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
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
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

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


    // Records what it was asked to play.
    public class Animation : Behaviour
    {
        [NonSerialized] string m_playing;
        public AnimationClip clip { get; set; }
        public bool isPlaying => m_playing != null;
        public bool IsPlaying(string name) => m_playing == name;
        public bool Play() { m_playing = clip?.name ?? ""; return true; }
        public bool Play(string animation) { m_playing = animation; return true; }
        public void Stop() => m_playing = null;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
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
        public void Clear(bool withChildren) { }
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }
}
