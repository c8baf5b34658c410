// Stand-in for UnityEngine's Sprite (Unity engine, not available here): a texture and a rect.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        // Blank placeholder: a 4x4 transparent texture.
        public Sprite()
        {
            texture = new Texture2D(4, 4);
            rect = new Rect(0f, 0f, 4f, 4f);
        }

        // A sprite showing the rect of the texture (the pivot is not kept).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }
}
