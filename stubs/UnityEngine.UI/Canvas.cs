// Stand-in for UnityEngine's Canvas (Unity engine, not available here); RenderMode is in UnityEngine/Holders/Enums.cs.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder;

        // The outermost Canvas above (or at) this one.
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
            }
        }

        // Screen-space canvases cover the whole screen.
        public Rect pixelRect
        {
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }
    }
}
