// Stand-in for UnityEngine's Graphics and Gizmos (Unity engine, not available here).
namespace UnityEngine
{
    public static class Graphics
    {
        // No pixels here: the destination takes the source's size and records the blit and its pass.
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            // A null destination does nothing here; Unity blits to the screen instead.
            if (dest == null)
            {
                return;
            }
            if (source != null)
            {
                dest.width = source.width;
                dest.height = source.height;
            }
            dest.blitCount++;
            dest.lastBlitPass = pass;
        }
    }

    // Gizmos only draw in the editor's scene view; here the calls keep the colour and draw nothing.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
