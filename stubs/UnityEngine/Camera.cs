// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera over the whole screen, nothing drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else the first enabled one.</summary>
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                    any = any ?? (c.enabled ? c : null);
                }
                return any;
            }
        }

        /// <summary>Pixel (0, 0) is the bottom left; position.z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize;
            float w = h * pixelWidth / pixelHeight;
            Vector3 offset = new Vector3((position.x / pixelWidth * 2f - 1f) * w, (position.y / pixelHeight * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * offset;
        }
    }
}
