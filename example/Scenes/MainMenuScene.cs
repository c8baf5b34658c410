/*
 * Builds the main menu scene. It makes fire managers for the decor and default shape groups, then
 * the play triangle and seven hidden gift boxes as burnable shapes. A canvas gets the title,
 * tutorial text, menu and audio buttons, and a DailyReward component. DailyReward receives
 * references to all of these, including the seven-day strip and a back arrow that starts inactive.
 * Several of those objects are off-screen or inactive at build time.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Main menu: the play shape (burn it to play), the menu buttons, the daily reward calendar and its gifts.
    static void BuildMainMenu()
    {
        Common();
        FireManager decorFires = Go<FireManager>("DecorFireManager");
        decorFires.groupId = ShapeGroup.Id.Decor;
        // This manager shares the Decor group with the play shape below and is set to 1000 fires.
        decorFires.numberOfFires = 1000;
        Go<FireManager>("FireManager").groupId = ShapeGroup.Id.Default;

        // A triangle pointing right; its left edge is 0.2 left of the object's position.
        ShapeBehaviour playShape = Outline("PlayShape", ShapeGroup.Id.Decor, new Vector2(0f, -0.5f),
                                           new Vector2(-0.2f, 0.75f), new Vector2(1.3f, 0f), new Vector2(-0.2f, -0.75f));
        Transform[] gifts = new Transform[7];
        for (int i = 0; i < gifts.Length; i++)
        {
            // Each gift is a 0.4-unit box at y -7, below the camera's view of y -5 to 5
            // (orthographic size 5), and starts inactive.
            gifts[i] = Box("Gift" + (i + 1), ShapeGroup.Id.Default, new Vector2(0f, -7f), 0.2f).transform;
            gifts[i].gameObject.SetActive(false);
        }

        Canvas canvas = Canvas("MainMenuCanvas");
        Transform c = canvas.transform;
        RectTransform title = Ui("Title", c, 0f, 650f, 900f, 250f);
        Txt("TitleText", title, "IGNIS");
        Text tutorial = Txt("FirstTutorial", Ui("FirstTutorialContainer", c, 0f, -320f, 800f, 100f), "TUTORIAL_TAP", "TUTORIAL_TAP");
        // MainMenu receives the tutorial text's GameObject, not its Text component.
        Go<MainMenu>("MainMenu").firstTutorial = tutorial.gameObject;

        RectTransform buttons = Ui("MenuButtons", c, 0f, -640f, 1000f, 300f);
        MainMenuButtons menuButtons = buttons.gameObject.AddComponent<MainMenuButtons>();
        menuButtons.rateUsButton = Button("RateUsButton", buttons, -330f, 0f, "RATE_US", 300f, 110f);
        menuButtons.themesButton = Button("ThemesButton", buttons, 0f, 0f, "THEMES", 300f, 110f);
        menuButtons.removeAdsButton = Button("RemoveAdsButton", buttons, 330f, 0f, "REMOVE_ADS", 300f, 110f);
        menuButtons.themeMenuPrefab = Res("ThemeMenu");
        // The sound and music buttons sit 120 pixels either side of the row centre and 120 pixels
        // below the three text buttons; each gets its on and off sprites.
        Button sound = Button("SoundButton", buttons, -120f, -120f, null, 110f, 100f);
        SoundButton soundButton = sound.gameObject.AddComponent<SoundButton>();
        soundButton.buttonImage = sound.GetComponent<Image>();
        soundButton.activeSprite = Art("SoundOn");
        soundButton.inactiveSprite = Art("SoundOff");
        Button music = Button("MusicButton", buttons, 120f, -120f, null, 110f, 100f);
        MusicButton musicButton = music.gameObject.AddComponent<MusicButton>();
        musicButton.buttonImage = music.GetComponent<Image>();
        musicButton.activeSprite = Art("MusicOn");
        musicButton.inactiveSprite = Art("MusicOff");

        DailyReward reward = canvas.gameObject.AddComponent<DailyReward>();
        reward.doubleRewardPopupPrefab = Res("DoubleRewardPopup");
        reward.diamondImagePrefab = Res("DiamondImage");
        reward.giftShapeTransforms = gifts;
        reward.playShapeTransform = playShape.transform;
        reward.titleRectTransform = title;
        reward.buttonRectTransform = buttons;
        reward.dailyRewardButton = Button("CalendarButton", c, 0f, 70f, null, 120f, 120f);
        // Anchoring at the bottom centre makes the (0, 70) position count from the screen's bottom
        // edge instead of its middle.
        reward.dailyRewardButton.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
        reward.dailyRewardButton.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
        reward.dailyRewardButtonImage = reward.dailyRewardButton.GetComponent<Image>();
        reward.dailyRewardButtonImage.sprite = Art("Calendar");
        reward.dailyRewardText = Txt("DailyRewardText", Ui("DailyRewardTextContainer", c, 0f, 300f, 900f, 120f), "");
        // The diamond image is found by child name inside the DiamondMenuButton prefab instance.
        reward.diamondButtonDiamondImageTransform = (RectTransform)DiamondButton(c).transform.Find("DiamondImage");

        // The 7 days: shown small under the play shape, and at the top in reward mode.
        reward.dayContainer = Ui("Days", c, 0f, -460f, 1000f, 150f);
        // At 0.6 scale, the 1000-pixel strip draws 600 pixels wide.
        reward.dayContainer.localScale = new Vector3(0.6f, 0.6f, 1f);
        reward.dayImages = new Image[7];
        reward.dayFilledImages = new Image[7];
        reward.dayTexts = new Text[7];
        reward.numberOfDiamondTexts = new Text[7];
        reward.dayDiamondImages = new Image[7];
        for (int i = 0; i < 7; i++)
        {
            string day = "Day" + (i + 1);
            // The circles start at -429 and sit 143 pixels apart: day 1 is at -429, day 4 at 0 and
            // day 7 at 429, so the row is centred.
            Image image = Img(day, reward.dayContainer, -429f + i * 143f, 0f, 120f, 120f, "CircleStroked");
            reward.dayImages[i] = image;
            // Each day's filled circle, number, diamond count and icon are children of its circle,
            // so they move and scale with it; all five arrays share the day index.
            reward.dayFilledImages[i] = Img(day + "Filled", image.transform, 0f, 0f, 120f, 120f, "CircleFilled");
            reward.dayTexts[i] = Txt(day + "Text", image.transform, "" + (i + 1));
            reward.numberOfDiamondTexts[i] = Txt(day + "Diamonds", Ui(day + "DiamondsContainer", image.transform, 0f, -100f, 140f, 60f), "");
            reward.dayDiamondImages[i] = Img(day + "DiamondIcon", image.transform, 0f, -160f, 50f, 50f, "Diamond");
        }

        Button back = Button("BackArrowButton", c, -440f, 860f, null, 120f, 120f);
        reward.backArrowButton = back;
        reward.backArrowImage = back.GetComponent<Image>();
        reward.backArrowImage.sprite = Art("BackArrow");
        // The arrow starts with its image disabled and its object inactive, and both must be
        // turned back on for it to appear.
        reward.backArrowImage.enabled = false;
        back.gameObject.SetActive(false);
    }
}
