// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic (Unity UI, not available here).
namespace UnityEngine.UI
{
    /// <summary>
    /// Unity UI's Graphic is abstract and derives from UIBehaviour; this stub is a concrete
    /// MonoBehaviour that builds no mesh and draws nothing.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        static Material s_DefaultMaterial;

        public Color color = Color.white;
        public bool raycastTarget = true;

        [SerializeField] protected Material m_Material;

        public Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        static Material defaultMaterial
        {
            get
            {
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material();
                    s_DefaultMaterial.name = "Default UI Material";
                }
                return s_DefaultMaterial;
            }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // Nearest active and enabled Canvas on this object or above it.
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }
}
