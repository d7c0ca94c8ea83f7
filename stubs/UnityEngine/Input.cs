// Stand-in for the Unity engine (UnityEngine.Input, Touch, TouchPhase): mouse, touches and GPS as the host feeds them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }

        public int fingerId { get; }
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    /// <summary>
    /// The host's input takes effect at the next frame. Mouse down/up are seen for one frame. Touches given by
    /// SetTouches are seen for the next frame; after that, a touch that began or moved stays as Stationary and
    /// one that ended or was cancelled is gone.
    /// </summary>
    public class Input
    {
        private static bool downPending, upPending, down, up;
        private static Touch[] newTouches;
        private static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static LocationService location { get; private set; } = new LocationService();

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>Host API: presses (down) or releases the left button at position.</summary>
        public static void SetMouse(bool down, Vector3 position)
        {
            mousePosition = position;
            if (down)
            {
                downPending = true;
            }
            else
            {
                upPending = true;
            }
        }

        /// <summary>Host API: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            newTouches = (Touch[])touches.Clone();
        }

        internal static void NextFrame()
        {
            down = downPending;
            up = upPending;
            downPending = upPending = false;
            if (newTouches != null)
            {
                current = newTouches;
                newTouches = null;
                return;
            }
            List<Touch> held = new List<Touch>();
            foreach (Touch t in current)
            {
                if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                {
                    held.Add(new Touch(t.fingerId, t.position, TouchPhase.Stationary));
                }
            }
            current = held.ToArray();
        }

        internal static void Clear()
        {
            downPending = upPending = down = up = false;
            newTouches = null;
            current = new Touch[0];
            mousePosition = Vector3.zero;
            location = new LocationService();
        }
    }
}
