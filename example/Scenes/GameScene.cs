/*
 * Builds the in-game scene in code. The level, its fire manager and the loader are wired together
 * first. A screen-space canvas then gets fire-count icons, pause, restart, hint, level-number and
 * diamond controls, followed by the level-complete and popup objects. Prefab fields come from
 * Resources, so a missing resource leaves that field null.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Game: the level (loaded by LevelLoader), its fires, and the game UI (fires left, pause, restart, hints...).
    static void BuildGame()
    {
        Common();
        Level level = Go<Level>("Level");
        // Level and FireManager both use the Default group, and the loader gets this fire manager
        // as its reference.
        level.groupId = ShapeGroup.Id.Default;
        level.levelTransitionPrefab = Res("LevelTransition");
        FireManager fireManager = Go<FireManager>("FireManager");
        fireManager.groupId = ShapeGroup.Id.Default;
        Go<LevelLoader>("LevelLoader").fireManager = fireManager;

        Canvas canvas = Canvas("GameCanvas");
        Transform c = canvas.transform;
        RectTransform fires = Ui("Fires", c, 0f, 700f, 400f, 80f);
        NumberOfFire numberOfFire = fires.gameObject.AddComponent<NumberOfFire>();
        numberOfFire.fires = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five 70-pixel icons sit 80 pixels apart: x = -160 + 80i runs from -160 to 160,
            // centred in the 400-pixel Fires container.
            Image fire = Img("Fire" + (i + 1), fires, -160f + 80f * i, 0f, 70f, 70f, "Fire");
            fire.gameObject.AddComponent<Animator>();
            fire.gameObject.AddComponent<ImageSpriteThemeListener>().type = ImageSpriteThemeListener.Type.GameMenuFireIcon;
            numberOfFire.fires[i] = fire.gameObject;
        }

        // Without a textId the button gets no label, and its generic Button art is replaced by the
        // pause sprite; (-440, 860) is up and left of the canvas middle.
        Button pause = Button("PauseButton", c, -440f, 860f, null, 120f, 120f);
        pause.GetComponent<Image>().sprite = Art("Pause");
        pause.gameObject.AddComponent<PauseButton>().pauseMenuPrefab = Res("PauseMenu");
        Button restart = Button("RestartButton", c, -300f, 860f, null, 120f, 120f);
        restart.GetComponent<Image>().sprite = Art("Restart");
        restart.gameObject.AddComponent<RestartButton>();

        RectTransform hints = Ui("HintContainer", c, 440f, -820f, 140f, 140f);
        HintManager hintManager = hints.gameObject.AddComponent<HintManager>();
        hintManager.hintMenuPrefab = Res("HintMenu");
        hintManager.showHintButton = Button("HintButton", hints, 0f, 0f, null, 140f, 140f);
        hintManager.showHintButton.GetComponent<Image>().sprite = Art("Hint");
        // The hint count sits in a 60-pixel box offset (50, 50) from the 140-pixel hint button's
        // centre, so it overlaps the button's top-right corner.
        hintManager.hintNumberText = Txt("HintNumber", Ui("HintNumberContainer", hints, 50f, 50f, 60f, 60f), "");
        hints.gameObject.AddComponent<HintHighlight>().hintContainer = hints;

        RectTransform levelNo = Ui("LevelNoUI", c, 0f, 860f, 300f, 120f);
        LevelNoUI levelNoUI = levelNo.gameObject.AddComponent<LevelNoUI>();
        levelNoUI.levelIcon = Img("LevelIcon", levelNo, -80f, 0f, 100f, 100f, "ChapterIcon");
        levelNoUI.levelText = Txt("LevelNoText", Ui("LevelNoTextContainer", levelNo, 60f, 0f, 150f, 100f), "");
        levelNoUI.chapterList = Resources.Load<ChapterList>("ChapterList");
        DiamondButton(c);

        Go<LevelCompleteMessage>("LevelCompleteMessage").messagePrefab = Res("LevelCompleteMessage");
        PopupTracker popupTracker = Go<PopupTracker>("PopupTracker");
        popupTracker.removeAdsPopupPrefab = Res("RemoveAdsPopup");
        popupTracker.rateUsPopupPrefab = Res("RateUsPopup");
    }
}
