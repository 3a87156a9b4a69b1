// Stand-in for UnityEngine.LensFlare, Renderer, SpriteRenderer (Unity engine, not available here): they keep their settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;

        public Color color = Color.white;
    }

    // Bounds are the transform's scaled unit box (there are no meshes here).
    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
