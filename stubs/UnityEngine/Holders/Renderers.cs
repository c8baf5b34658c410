// Stand-in for UnityEngine's Renderer, MeshRenderer, SpriteRenderer and LineRenderer (Unity engine, not available here): plain holders.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial;

        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
    }
}
