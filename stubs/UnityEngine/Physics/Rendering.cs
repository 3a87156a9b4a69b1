// Stand-in for UnityEngine.LensFlare, Renderer, SpriteRenderer (Unity engine, not available here): they keep their settings; nothing is drawn.

namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public float brightness = 1f;

        public Color color = Color.white;
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
