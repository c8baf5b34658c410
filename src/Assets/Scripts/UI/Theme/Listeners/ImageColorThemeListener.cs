/*
 * Colors a UI Image from the current theme. The ThemeListener base passes the Image to
 * UpdateTheme, and the type chosen in the inspector selects which theme color is applied. None,
 * and any value without a case, yields magenta.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorThemeListener : ThemeListener<Image>
{
    /// <summary>
    /// Unity stores enum fields as integers, so these numbers are what components keep. The
    /// implicit members run from None = 0 to LevelMenuLevelButton = 8, and 9, 12–14 and 20 are
    /// unused. Renumbering would change the type of every listener already set up.
    /// </summary>
    public enum Type
    {
        None,
        MainMenuLogo,
        HintColor,
        HintCircleColor,
        NavigationIcon,
        LevelMenuBorder,
        ScrollBarHandle,
        LevelMenuChapterIcon,
        LevelMenuLevelButton,

        Diamond = 10,
        GameMenuFireIcon = 11,

        ButtonBorder = 15,
        RemoveAds = 16,

        ThumbsUp = 17,
        GameBorder = 18,
        PopupBackgroundColor = 19,
        MainMenuButtonColor = 21,
        MainMenuCalendarColor = 22,
    }

    public Type type;

    protected override void UpdateTheme(Image t)
    {
        t.color = GetColor();
    }

    private Color GetColor()
    {
        // The mapping is not one-to-one by name: GameBorder reads gameMenuBorderColor and
        // PopupBackgroundColor reads backgroundColor.
        switch (type)
        {
            case Type.MainMenuLogo:
                return Theme.mainMenuLogoColor;
            case Type.HintColor:
                return Theme.hintColor;
            case Type.HintCircleColor:
                return Theme.hintCircleColor;
            case Type.NavigationIcon:
                return Theme.navigationIconColor;
            case Type.LevelMenuBorder:
                return Theme.levelMenuBorderColor;
            case Type.GameBorder:
                return Theme.gameMenuBorderColor;
            case Type.ScrollBarHandle:
                return Theme.levelMenuScrollBarHandleColor;
            case Type.LevelMenuChapterIcon:
                return Theme.levelMenuChapterIconColor;
            case Type.LevelMenuLevelButton:
                return Theme.levelMenuLevelButtonColor;

            case Type.Diamond:
                return Theme.diamondColor;
            case Type.GameMenuFireIcon:
                return Theme.fireIconColor;

            case Type.ButtonBorder:
                return Theme.buttonBorderColor;
            case Type.RemoveAds:
                return Theme.removeAdsIconColor;

            case Type.ThumbsUp:
                return Theme.thumbsUpColor;
            case Type.PopupBackgroundColor:
                return Theme.backgroundColor;
            case Type.MainMenuButtonColor:
                return Theme.mainMenuButtonColor;
            case Type.MainMenuCalendarColor:
                return Theme.mainMenuCalenderColor;
        }
        // Reached for None and for any value without a case.
        return Color.magenta;

    }
}
