// Stand-in for UnityEngine.ParticleSystem (Unity particle module): no particles are made; it keeps whether it was played.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        internal bool IsPlaying { get; private set; }

        public void Play() => IsPlaying = true;
    }
}
