/*
 * Puts a sprite from the current theme on a UI Image, chosen by type; None yields a null sprite.
 * For Fire the Image is also resized to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSpriteThemeListener : ThemeListener<Image>
{
    public enum Type
    {
        None,

        LevelMenuBorder,
        GameMenuFireIcon,

        ThumbsUp,
        Gift,
        Fire,
    }

    public Type type;
    protected override void UpdateTheme(Image t)
    {
        t.sprite = GetSprite();
        if (type == Type.Fire)
        {
            t.SetNativeSize();
        }
    }

    private Sprite GetSprite()
    {
        switch (type)
        {
            case Type.LevelMenuBorder:
                return Theme.levelMenuBorder;
            // GameMenuFireIcon and Fire read the same fireIconSprite and differ only in the
            // SetNativeSize call.
            case Type.GameMenuFireIcon:
                return Theme.fireIconSprite;
            case Type.ThumbsUp:
                return Theme.thumbsUpSprite;
            case Type.Gift:
                return Theme.giftSprite;
            case Type.Fire:
                return Theme.fireIconSprite;
        }
        return null;
    }
}
