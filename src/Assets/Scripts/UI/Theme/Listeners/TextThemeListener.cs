/*
 * Colors a legacy UI Text from the active game theme: the base class calls UpdateTheme on enable
 * and on each theme change, and Type chooses the theme color.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextThemeListener : ThemeListener<Text> {

    /// <summary>
    /// The gaps in the numbering matter because Unity stores the selection by number, so a saved 6
    /// still means ButtonText.
    /// </summary>
    public enum Type
    {
        None = 0,
        Diamond = 3,
        Hint = 4,
        ButtonText = 6,
        RemoveAds = 7,
        LevelMenuLevelButtonTextCurrent = 8,
        MainMenuDailyRewardText = 9,
        MainMenuCalendarText = 10
    }

    public Type type;

    protected override void UpdateTheme(Text t) {
        t.color = GetColor();
    }

    private Color GetColor()
    {
        switch(type)
        {
            case Type.Diamond:
                return Theme.diamondColor;

            case Type.Hint:
                return Theme.hintColor;

            case Type.ButtonText:
                return Theme.buttonTextColor;

            case Type.RemoveAds:
                return Theme.removeAdsIconColor; 

            case Type.LevelMenuLevelButtonTextCurrent:
                return Theme.levelMenuLevelButtonTextCurrent;

            case Type.MainMenuDailyRewardText:
                return Theme.mainMenuDailyRewardTextColor;

            case Type.MainMenuCalendarText:
                return Theme.mainMenuCalenderTextColor;
        }

        // None and any number without a case above fall through to magenta.
        return Color.magenta;
    }
}
