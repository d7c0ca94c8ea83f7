// Stand-in for the Unity engine (UnityEngine.ParticleSystem): shows nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public void Play() { }
    }
}
