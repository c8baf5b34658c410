/*
 * Builds the chapter-list scene: a canvas holding LevelMenu, a scroll view whose content column
 * receives chapters from the Chapter prefab, a scrollbar, a localized title, a back button, the
 * diamond button and an object that plays the level click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Level menu: chapters (made by LevelMenu from the chapter list) in a scroll view, back to the main menu.
    static void BuildLevelMenu()
    {
        Common();
        Canvas canvas = Canvas("LevelMenuCanvas");
        Transform c = canvas.transform;
        LevelMenu menu = canvas.gameObject.AddComponent<LevelMenu>();
        canvas.gameObject.AddComponent<LevelMenuUIOptimizer>();
        menu.chapterPrefab = Res("Chapter");

        RectTransform view = Ui("ScrollView", c, 0f, -100f, 1080f, 1720f);
        RectTransform content = Ui("Content", view, 0f, 0f, 0f, 1720f);
        // Anchored across the top of the view with a top pivot and a width delta of 0, the content
        // spans the view's width and grows downward.
        content.anchorMin = new Vector2(0f, 1f);
        content.anchorMax = new Vector2(1f, 1f);
        content.pivot = new Vector2(0.5f, 1f);
        content.gameObject.AddComponent<VerticalLayoutGroup>();
        content.gameObject.AddComponent<ContentSizeFitter>();
        menu.scrollRect = view.gameObject.AddComponent<ScrollRect>();
        menu.scrollRect.content = content;
        menu.chapterContainer = content;
        // x 525 puts the 20-pixel scrollbar just inside the right edge of the 1080-pixel view,
        // whose half width is 540.
        menu.scrollbar = Ui<Scrollbar>("Scrollbar", c, 525f, -100f, 20f, 1720f);
        menu.scrollbar.gameObject.AddComponent<Image>().sprite = Art("ScrollbarHandle");

        // LEVELS is both the placeholder text and the TextLocalizer id that replaces it at Start.
        Txt("Title", Ui("TitleContainer", c, 0f, 860f, 500f, 120f), "LEVELS", "LEVELS");
        menu.mainMenuButton = Button("MainMenuButton", c, -440f, 860f, null, 120f, 120f);
        menu.mainMenuButton.GetComponent<Image>().sprite = Art("BackArrow");
        DiamondButton(c);

        LevelButtonSoundEffect sound = Go<LevelButtonSoundEffect>("LevelButtonSoundEffect");
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.clickClip = Resources.Load<AudioClip>("Sounds/LevelClick");
    }
}
