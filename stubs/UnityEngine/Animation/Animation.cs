// Stand-in for UnityEngine.Animation, AnimationState and WrapMode (legacy animation; the engine is not rebuilt): the played state's time advances each frame; no clip is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [System.Serializable]
    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;
    }

    public class Animation : Behaviour
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                var s = m_States.Find(x => x.name == name);
                // Only the default clip gets a state; Unity keeps one for every clip added to the
                // component.
                if (s == null && clip != null && clip.name == name)
                    m_States.Add(s = new AnimationState { clip = clip, name = name });
                return s;
            }
        }

        public bool Play()
        {
            if (clip == null) return false;
            foreach (var other in m_States) other.enabled = false;
            var s = this[clip.name];
            s.enabled = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            foreach (var s in m_States)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                var mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if ((mode == WrapMode.Default || mode == WrapMode.Once) && s.time >= s.length) { s.time = 0f; s.enabled = false; }
            }
        }
    }
}
