// Stand-in for the Unity engine (UnityEngine.ParticleSystem): counts its plays, shows nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public int playCount { get; private set; }

        public void Play() { playCount++; }
    }
}
