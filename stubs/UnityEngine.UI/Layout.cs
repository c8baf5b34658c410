// Stand-in for UnityEngine.UI's layout components (Unity UI, not available here); they hold values and do no layout.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount = 2;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }

    public class LayoutElement : MonoBehaviour
    {
    }
}
