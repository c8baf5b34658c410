// Helper for the Unity UI stand-ins: the screen rect of a RectTransform.
namespace UnityEngine.UI
{
    internal static class UIRects
    {
        // Bounds of the world corners; with a camera they are taken to the screen, else world units are pixels.
        public static Rect ScreenRect(RectTransform rt, Camera cam)
        {
            Vector3[] corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (Vector3 corner in corners)
            {
                Vector3 p = cam != null ? cam.WorldToScreenPoint(corner) : corner;
                xMin = Mathf.Min(xMin, p.x);
                yMin = Mathf.Min(yMin, p.y);
                xMax = Mathf.Max(xMax, p.x);
                yMax = Mathf.Max(yMax, p.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }
    }
}
