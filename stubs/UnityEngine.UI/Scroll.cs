// Stand-in for UnityEngine.UI's Scrollbar and ScrollRect (Unity UI, not available here).
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public float size = 0.2f;
    }

    /// <summary>
    /// This stub has no viewport, scrollbars, dragging, inertia or movement limits, unlike Unity's
    /// ScrollRect. Only the vertical normalized position works, and it is measured against this
    /// object's own rect.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        // 0 = content scrolled to its bottom, 1 = to its top; the view is this object's rect.
        public float verticalNormalizedPosition
        {
            get
            {
                float viewMin, viewMax, contentMin, contentMax;
                if (!GetBounds(out viewMin, out viewMax, out contentMin, out contentMax))
                {
                    return 0f;
                }
                float hidden = (contentMax - contentMin) - (viewMax - viewMin);
                if (hidden <= 0f)
                {
                    return viewMin > contentMin ? 1f : 0f;
                }
                return (viewMin - contentMin) / hidden;
            }
            set
            {
                float viewMin, viewMax, contentMin, contentMax;
                if (!GetBounds(out viewMin, out viewMax, out contentMin, out contentMax))
                {
                    return;
                }
                float hidden = (contentMax - contentMin) - (viewMax - viewMin);
                float delta = (viewMin - value * hidden) - contentMin;
                content.position = content.position + new Vector3(0f, delta, 0f);
            }
        }

        bool GetBounds(out float viewMin, out float viewMax, out float contentMin, out float contentMax)
        {
            viewMin = viewMax = contentMin = contentMax = 0f;
            RectTransform view = transform as RectTransform;
            if (content == null || view == null)
            {
                return false;
            }
            Vector3[] corners = new Vector3[4];
            view.GetWorldCorners(corners);
            viewMin = corners[0].y;
            viewMax = corners[1].y;
            content.GetWorldCorners(corners);
            contentMin = corners[0].y;
            contentMax = corners[1].y;
            return true;
        }
    }
}
