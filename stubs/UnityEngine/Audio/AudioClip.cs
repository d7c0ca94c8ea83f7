// Stand-in for the Unity engine (UnityEngine.AudioClip): a named length in seconds, no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }

        /// <summary>Host and stand-in API: a clip of the given length.</summary>
        public static AudioClip Create(string name, float lengthSeconds)
        {
            return new AudioClip(name, lengthSeconds);
        }
    }
}
