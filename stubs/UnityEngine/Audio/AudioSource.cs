// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (the engine is not rebuilt): playback state only, no sound output.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Nothing in this stub sets samples, so every clip has length 0 and a playing source stops
        /// on its next update; in Unity a clip's length comes from its audio data.
        /// </summary>
        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused, started;
        float oneShotLeft;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying => (playing && !paused) || oneShotLeft > 0f;

        public void Play() { playing = true; paused = false; time = 0f; started = true; }
        public void Stop() { playing = false; paused = false; time = 0f; oneShotLeft = 0f; started = true; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { if (playing) paused = false; }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotLeft = Mathf.Max(oneShotLeft, clip.length);
        }

        // A clip that reaches its end stops unless it loops; AudioListener.pause holds every source.
        internal override void EngineUpdate()
        {
            if (!started) { started = true; if (playOnAwake && clip != null) Play(); }
            if (AudioListener.pause) return;
            float dt = Time.unscaledDeltaTime;
            oneShotLeft = Mathf.Max(0f, oneShotLeft - dt);
            if (!playing || paused) return;
            if (clip == null) { playing = false; return; }
            time += dt;
            if (time < clip.length) return;
            if (!loop) { playing = false; time = 0f; }
            else if (clip.length > 0f) time %= clip.length;
        }
    }
}
