// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerSnapshot (the engine is not rebuilt): keeps values, no mixing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        readonly List<AudioMixerSnapshot> snapshots = new List<AudioMixerSnapshot>();

        // Host API: a mixer asset with the named snapshots; the first one is active.
        public AudioMixer(params string[] snapshotNames)
        {
            foreach (var n in snapshotNames) snapshots.Add(new AudioMixerSnapshot { name = n, audioMixer = this });
            activeSnapshot = snapshots.Count > 0 ? snapshots[0] : null;
        }

        public AudioMixerSnapshot activeSnapshot { get; internal set; }

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);

        public AudioMixerSnapshot FindSnapshot(string name) => snapshots.Find(s => s.name == name);
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.activeSnapshot = this; }
    }
}
