using UnityEngine;

namespace Pelnelin
{
    public static class DalExtensions
    {
        public static RectTransform GetRectTransform(this GameObject gameObject)
        {
            return gameObject.transform as RectTransform;
        }

        public static RectTransform GetRectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }

        public static Color ChangeAlpha(this Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        // Sets the world position's y.
        public static void SetY(this Transform transform, float y)
        {
            Vector3 position = transform.position;
            position.y = y;
            transform.position = position;
        }

        // Size of the canvas in its own units (a root canvas: the screen).
        public static Vector2 DalSizeDelta(this Canvas canvas)
        {
            return canvas.GetRectTransform().rect.size;
        }

        // World size that the orthographic camera sees.
        public static Vector2 DalSize(this Camera camera)
        {
            float height = 2f * camera.orthographicSize;
            return new Vector2(height * camera.aspect, height);
        }
    }
}
