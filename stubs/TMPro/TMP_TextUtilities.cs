// Stand-in for TextMeshPro's TMP_TextUtilities (TextMeshPro, not available here).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        // The characters are laid out in one line, evenly across the text's rect. Returns the index of the
        // link whose characters hold position.x when position is inside the rect, else -1.
        // With a camera the rect is taken to the screen; without one, world units are screen pixels.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            TMP_TextInfo info = text.textInfo;
            RectTransform rt = text.rectTransform;
            if (rt == null || info.characterCount == 0)
            {
                return -1;
            }
            Rect r = UIRects.ScreenRect(rt, camera);
            if (position.x < r.xMin || position.x > r.xMax || position.y < r.yMin || position.y > r.yMax || r.width <= 0f)
            {
                return -1;
            }
            int charIndex = Mathf.Min((int)((position.x - r.xMin) / r.width * info.characterCount), info.characterCount - 1);
            for (int i = 0; i < info.linkCount; i++)
            {
                TMP_LinkInfo link = info.linkInfo[i];
                if (charIndex >= link.linkTextfirstCharacterIndex && charIndex < link.linkTextfirstCharacterIndex + link.linkTextLength)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
