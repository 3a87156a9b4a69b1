// Stand-in for UnityEngine.Texture, Texture2D and Sprite (Unity engine, not available here): blank placeholder art with sizes, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width = 1;
        [SerializeField] private int m_Height = 1;

        protected Texture()
        {
        }

        public virtual int width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public virtual int height
        {
            get => m_Height;
            set => m_Height = value;
        }
    }

    public class Texture2D : Texture
    {
        Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private float m_PixelsPerUnit = 100f;

        Sprite()
        {
        }

        public Vector2 pivot => Vector2.Scale(m_Pivot, m_Rect.size);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
                return null;
            return new Sprite
            {
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x, pivot.y),
                m_PixelsPerUnit = pixelsPerUnit
            };
        }
    }
}
