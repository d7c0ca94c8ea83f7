// Stand-in for the Unity engine (UnityEngine.Time): the simulated frame clock, 60 frames a second.
namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get { return EngineHost.FrameTime; } }

        /// <summary>Frames are all the same length, so the smoothed value is the frame time.</summary>
        public static float smoothDeltaTime { get { return EngineHost.FrameTime; } }

        /// <summary>Seconds since the start (or the host's last Reset).</summary>
        public static float time { get { return (float)EngineHost.now; } }

        /// <summary>Simulated as well, so timing does not depend on the machine.</summary>
        public static float realtimeSinceStartup { get { return (float)EngineHost.now; } }

        public static int frameCount { get { return EngineHost.frame; } }
    }
}
