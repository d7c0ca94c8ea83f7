// Stand-in for the Unity engine (UnityEngine.AudioSource): a play clock driven by the frame loop, no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private static readonly List<AudioSource> playing = new List<AudioSource>();

        public AudioClip clip { get; set; }
        public float time { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            if (!isPlaying)
            {
                playing.Add(this);
            }
            isPlaying = true;
        }

        /// <summary>Keeps the position; Play resumes from it.</summary>
        public void Pause()
        {
            isPlaying = false;
            playing.Remove(this);
        }

        public void Stop()
        {
            Pause();
            time = 0f;
        }

        /// <summary>
        /// Frame hook: advances every playing source on an active object by dt times its pitch; the
        /// end stops it at time 0 unless it loops, a loop wraps.
        /// </summary>
        internal static void TickAll(float dt)
        {
            foreach (AudioSource source in playing.ToArray())
            {
                if (source == null || source.clip == null)
                {
                    playing.Remove(source);
                    continue;
                }
                if (!source.enabled || !source.gameObject.activeInHierarchy)
                {
                    continue;
                }
                float length = source.clip.length;
                source.time += dt * source.pitch;
                if (source.time >= length)
                {
                    if (source.loop && length > 0f)
                    {
                        source.time %= length;
                    }
                    else
                    {
                        source.Stop();
                    }
                }
                else if (source.time < 0f)
                {
                    source.time = 0f;
                }
            }
        }
    }
}
