// Stand-in for UnityEngine.AnimationClip, AnimationEvent, RuntimeAnimatorController and AnimatorOverrideController (the engine is not rebuilt): clips are blank, with a length (1 s unless set) and the events added to them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        /// <summary>
        /// Length can be set here and is 1 s unless set; in Unity it is read-only and comes from
        /// the clip's animation data.
        /// </summary>
        public float length { get; set; } = 1f;

        public AnimationEvent[] events
        {
            get => m_Events.ToArray();
            set => m_Events = value == null ? new List<AnimationEvent>() : new List<AnimationEvent>(value);
        }

        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    public class RuntimeAnimatorController : Object
    {
        private AnimationClip[] m_Clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips
        {
            get => (AnimationClip[])m_Clips.Clone();
            set => m_Clips = value == null ? new AnimationClip[0] : (AnimationClip[])value.Clone();
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        private AnimationClip[] Originals => runtimeAnimatorController?.animationClips ?? new AnimationClip[0];

        public override AnimationClip[] animationClips
        {
            get
            {
                var clips = Originals;
                for (int i = 0; i < clips.Length; i++) clips[i] = this[clips[i]] ?? clips[i];
                return clips;
            }
        }

        public int overridesCount => Originals.Length;

        public AnimationClip this[AnimationClip original]
        {
            get => original != null && m_Overrides.TryGetValue(original, out var c) ? c : null;
            set { if (original != null) m_Overrides[original] = value; }
        }

        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (var o in Originals) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(o, this[o]));
        }

        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            foreach (var kv in overrides) this[kv.Key] = kv.Value;
        }
    }
}
