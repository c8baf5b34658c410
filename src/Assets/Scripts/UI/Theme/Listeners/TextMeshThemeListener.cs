/*
 * Colors a TextMeshPro UI text from the active game theme: the base ThemeListener calls
 * UpdateTheme on enable and on every theme change, and the inspector-chosen Type picks which theme
 * color is used.
 */
using UnityEngine;
using TMPro;

public class TextMeshThemeListener : ThemeListener<TextMeshProUGUI> {

    /// <summary>
    /// Unity stores this field by its integer value, so the explicit numbers keep saved selections
    /// stable, and renumbering would remap them.
    /// </summary>
    public enum Type
    {
        None = 0,
        MainMenuUnterTitle = 1,
        LevelMenuChapterTitle = 2,
        OnbackgroundTutorialText = 3,
        PauseMenuLevelsButton = 4,
        ButtonText = 5,
        Hint = 6,
        Diamond = 7,
        LevelMenuLevelProgress = 8,
    }

    public Type type;

    protected override void UpdateTheme(TextMeshProUGUI t) {
        t.color = GetColor();
    }

    private Color GetColor()
    {
        switch(type)
        {
            case Type.MainMenuUnterTitle:
                return Theme.mainMenuTitleColor;

            case Type.LevelMenuChapterTitle:
                return Theme.levelMenuChapterTitleColor;

            case Type.OnbackgroundTutorialText:
                return Theme.tutorialTextColor;

            case Type.ButtonText:
                return Theme.buttonTextColor;

            case Type.Hint:
                return Theme.hintColor;

            case Type.Diamond:
                return Theme.diamondColor;

            case Type.LevelMenuLevelProgress:
                return Theme.levelMenuChapterProgressColor;

        }

        // None, PauseMenuLevelsButton and any unmatched value end up here as magenta.
        return Color.magenta;
    }
}
