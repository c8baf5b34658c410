/*
 * Tints a SpriteRenderer with the theme's navigation icon color; NavigationIcon is the only value,
 * and magenta is returned only for a value outside the enum.
 */
using UnityEngine;

public class SpriteColorThemeListener : ThemeListener<SpriteRenderer>
{
    public enum Type
    {
        NavigationIcon,
    }

    public Type type;

    protected override void UpdateTheme(SpriteRenderer t)
    {
        t.color = GetColor();
    }

    private Color GetColor()
    {
        switch(type)
        {
            case Type.NavigationIcon:
                return Theme.navigationIconColor;
        }
        return Color.magenta;
    }
}
