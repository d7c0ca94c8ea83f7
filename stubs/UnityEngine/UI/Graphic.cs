// Stand-in for the Unity engine (UnityEngine.UI.Graphic, Image, Text): state only, nothing is drawn.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Image : Graphic
    {
        private float m_FillAmount = 1f;
        private Sprite m_OverrideSprite;

        public Sprite sprite { get; set; }

        /// <summary>Falls back to sprite when no override is set, as Unity does.</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class Text : Graphic
    {
        private string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }
}
