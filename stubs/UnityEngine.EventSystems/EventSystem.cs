// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI, not available here): UI hit tests on screen rects.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        // The most recently enabled EventSystem that is still active and enabled.
        public static EventSystem current
        {
            get
            {
                for (int i = s_Enabled.Count - 1; i >= 0; i--)
                {
                    if (s_Enabled[i] == null)
                    {
                        s_Enabled.RemoveAt(i);
                    }
                    else if (s_Enabled[i].isActiveAndEnabled)
                    {
                        return s_Enabled[i];
                    }
                }
                return null;
            }
        }

        void OnEnable()
        {
            s_Enabled.Remove(this);
            s_Enabled.Add(this);
        }

        void OnDisable()
        {
            s_Enabled.Remove(this);
        }

        // Whether the pointer (Input.mousePosition) is over a shown, enabled UI graphic with raycastTarget on.
        public bool IsPointerOverGameObject()
        {
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                Canvas root = ShownRootCanvas(g.transform);
                if (g.isActiveAndEnabled && g.raycastTarget && root != null && g.rectTransform != null
                    && Holds(g.rectTransform, root, Input.mousePosition))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return IsPointerOverGameObject();
        }

        // A tap on the UI at a screen point: the top-most clickable object under it gets OnPointerClick.
        // Needs an active, enabled EventSystem. Returns true if an object was hit.
        public static bool ExecuteClick(Vector2 screenPos)
        {
            EventSystem system = current;
            if (system == null)
            {
                return false;
            }
            GameObject target = FindClickTarget(screenPos);
            if (target == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(system);
            data.position = screenPos;
            foreach (Behaviour b in target.GetComponents<Behaviour>())
            {
                IPointerClickHandler handler = b as IPointerClickHandler;
                if (handler != null && b != null && b.isActiveAndEnabled)
                {
                    handler.OnPointerClick(data);
                }
            }
            return true;
        }

        // Top-most active object with an IPointerClickHandler under a shown canvas whose screen rect holds the point.
        // An object with Graphics is hit only through an enabled one with raycastTarget.
        static GameObject FindClickTarget(Vector2 screenPos)
        {
            GameObject best = null;
            Canvas bestRoot = null;
            foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>())
            {
                if (!(b is IPointerClickHandler) || !b.gameObject.activeInHierarchy || b.gameObject == best)
                {
                    continue;
                }
                GameObject go = b.gameObject;
                RectTransform rt = go.transform as RectTransform;
                Canvas root = ShownRootCanvas(go.transform);
                if (rt == null || root == null || !HasRaycastTarget(go))
                {
                    continue;
                }
                if (!Holds(rt, root, screenPos))
                {
                    continue;
                }
                if (best == null || IsAbove(go, root, best, bestRoot))
                {
                    best = go;
                    bestRoot = root;
                }
            }
            return best;
        }

        // Whether rt's screen rect holds the point; an overlay canvas is in pixels, the others are seen by the main camera.
        static bool Holds(RectTransform rt, Canvas root, Vector2 screenPos)
        {
            Camera cam = root.renderMode == RenderMode.ScreenSpaceOverlay ? null : Camera.main;
            return UIRects.ScreenRect(rt, cam).Contains(screenPos);
        }

        static bool HasRaycastTarget(GameObject go)
        {
            Graphic[] graphics = go.GetComponents<Graphic>();
            if (graphics.Length == 0)
            {
                return true;
            }
            foreach (Graphic g in graphics)
            {
                if (g.enabled && g.raycastTarget)
                {
                    return true;
                }
            }
            return false;
        }

        // The outermost Canvas above t if every Canvas on the way is enabled, else null (not drawn).
        static Canvas ShownRootCanvas(Transform t)
        {
            Canvas root = null;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null)
                {
                    if (!c.enabled)
                    {
                        return null;
                    }
                    root = c;
                }
            }
            return root;
        }

        // Overlay canvases draw over the others, then higher sortingOrder, then later in the hierarchy.
        static bool IsAbove(GameObject a, Canvas rootA, GameObject b, Canvas rootB)
        {
            bool overlayA = rootA.renderMode == RenderMode.ScreenSpaceOverlay;
            bool overlayB = rootB.renderMode == RenderMode.ScreenSpaceOverlay;
            if (overlayA != overlayB)
            {
                return overlayA;
            }
            if (rootA.sortingOrder != rootB.sortingOrder)
            {
                return rootA.sortingOrder > rootB.sortingOrder;
            }
            List<int> pathA = HierarchyPath(a.transform);
            List<int> pathB = HierarchyPath(b.transform);
            for (int i = 0; i < pathA.Count && i < pathB.Count; i++)
            {
                if (pathA[i] != pathB[i])
                {
                    return pathA[i] > pathB[i];
                }
            }
            return pathA.Count > pathB.Count;
        }

        // Root's instance id, then the sibling index at each level down to t.
        static List<int> HierarchyPath(Transform t)
        {
            List<int> path = new List<int>();
            for (; t.parent != null; t = t.parent)
            {
                Transform parent = t.parent;
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i) == t)
                    {
                        path.Insert(0, i);
                        break;
                    }
                }
            }
            path.Insert(0, t.gameObject.GetInstanceID());
            return path;
        }
    }
}
