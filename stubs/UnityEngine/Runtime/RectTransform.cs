// Stand-in for UnityEngine's RectTransform (Unity engine, not available here): Unity's anchor formulas.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition { get; set; }

        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return DrivenByCanvas ? new Vector2(Screen.width, Screen.height) : sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        // A root canvas in screen-space overlay covers the screen: Unity drives its size and position.
        private bool DrivenByCanvas
        {
            get
            {
                Canvas canvas = parentTransform is RectTransform ? null : gameObject.GetComponent<Canvas>();
                return canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay;
            }
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        public Vector2 pivot
        {
            get { return pivotValue; }
            set { pivotValue = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - sizeDelta * pivotValue; }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += offset * (Vector2.one - pivotValue);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + sizeDelta * (Vector2.one - pivotValue); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += offset * pivotValue;
            }
        }

        // The parent's rect in the parent's space; a parent that is no RectTransform gives a screen-sized rect
        // placed on this object's own anchor point (so there anchoredPosition is localPosition).
        private Rect ParentRect()
        {
            if (parentTransform is RectTransform rectParent)
            {
                return rectParent.rect;
            }
            Vector2 screen = new Vector2(Screen.width, Screen.height);
            return new Rect(-screen * AnchorPoint(), screen);
        }

        // The point between the anchors that the pivot picks, as a fraction of the parent rect.
        private Vector2 AnchorPoint()
        {
            return anchorMinValue + (anchorMaxValue - anchorMinValue) * pivotValue;
        }

        private Vector2 AnchorReference(Rect parentRect)
        {
            return parentRect.min + parentRect.size * AnchorPoint();
        }

        public override Vector3 localPosition
        {
            get
            {
                if (DrivenByCanvas)
                {
                    return new Vector3(Screen.width * pivotValue.x, Screen.height * pivotValue.y, localPositionValue.z);
                }
                Vector2 p = AnchorReference(ParentRect()) + anchoredPosition;
                return new Vector3(p.x, p.y, localPositionValue.z);
            }
            set
            {
                anchoredPosition = (Vector2)value - AnchorReference(ParentRect());
                localPositionValue.z = value.z;
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = DrivenByCanvas ? sizeDelta : ParentRect().size * (anchorMaxValue - anchorMinValue) + sizeDelta;
                return new Rect(-pivotValue * size, size);
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            // The array is not checked here, so a null array or one with fewer than four elements
            // throws, while Unity logs an error and returns.
            Rect r = rect;
            Matrix4x4 m = localToWorldMatrix;
            corners[0] = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = m.MultiplyPoint3x4(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMin, 0f));
        }

        internal static RectTransform Replace(Transform old)
        {
            var rectTransform = new RectTransform();
            GameObject go = old.gameObject;
            rectTransform.gameObject = go;
            old.MoveTo(rectTransform);
            go.components[go.components.IndexOf(old)] = rectTransform;
            go.transformComponent = rectTransform;
            old.isDestroyed = true;
            return rectTransform;
        }
    }
}
