// Stand-in for UnityEngine.ParticleSystem (the engine is not rebuilt): keeps whether it plays; no particles exist.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) => Set(withChildren, true);
        public void Stop(bool withChildren = true) => Set(withChildren, false);

        private void Set(bool withChildren, bool playing)
        {
            var systems = withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
            foreach (var ps in systems) ps.isPlaying = playing;
        }
    }
}
