// Stand-in for UnityEngine.Texture, Texture2D and Sprite (Unity engine, not available here): blank placeholder art with sizes, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture()
        {
        }
    }

    public class Texture2D : Texture
    {
        Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class Sprite : Object
    {
        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null)
                return null;
            return new Sprite();
        }
    }
}
