// Stand-in for UnityEngine.Renderer, SkinnedMeshRenderer and SpriteRenderer (Unity engine): nothing is drawn; a renderer keeps whether it is on.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }
}
