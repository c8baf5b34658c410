/*
 * Drives the menus through host commands and checks the saved state and what is shown. The main
 * menu buttons, the daily reward calendar and its day rules, the pause menu, and buying,
 * previewing and applying themes are covered. Saved reads the PlayerPrefs string that DataManager
 * writes. Assertions match substrings of it, so they depend on the order of the serialized fields.
 * New Play(save) restarts the app on an existing save folder.
 */
using System;
using AMR;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using O = UnityEngine.Object;

public class MenuTests
{
    static int Diamonds => DataManager.Data.numberOfDiamonds;
    static GameTheme Theme => GameThemeManager.Theme;
    internal static string Saved => PlayerPrefs.GetString(DataManager.PrefsKey);
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    // Opens the calendar and burns the day's gift shape.
    static void Burn(Play play)
    {
        play.Do("wait 3\nclick CalendarButton\nwait 1\ntap 0.2 0\nwait 4");
    }

    [Fact]
    public void MainMenuButtons()
    {
        var play = new Play().ToMainMenu();
        // Opening a URL shows up only as a host log line, which the test matches.
        Assert.Contains("OpenURL: market://details?id=", play.Do("click RateUsButton"));
        Assert.Contains("Title: THEMES", play.Do("click ThemesButton\nwait 1\nscreen"));
        DataManager.Data.adsRemoved = true;
        DataManager.Save();
        // The flag is saved first, so a restart on the same folder reads it and omits the
        // remove-ads button.
        Assert.DoesNotContain("[button] RemoveAdsButton", new Play(play.Save).Do("wait 3\nscreen"));
    }

    [Fact]
    public void DailyRewardCalendar()
    {
        var play = new Play().ToMainMenu();
        Transform calendar = Find<Transform>("CalendarButton"), punch = Find<Transform>("DiamondButton");
        float z = calendar.eulerAngles.z;
        Assert.Contains("Day7Diamonds: 500", play.Do("click CalendarButton\nwait 1\nscreen"));
        // Opening the calendar turns the calendar button, and going back returns it to 0 degrees.
        Assert.NotEqual(z, calendar.eulerAngles.z);
        var fill = Find<Image>("Day1Filled");
        play.Do("tap 0.2 0\nwait 0.1");
        // 0.1 s after the tap the day's fill is only partway through its animation.
        Assert.InRange(fill.fillAmount, 0.05f, 0.95f);
        // This waits up to 200 frames for the diamond button's punch scale to pass 1.01, stopping
        // as soon as it does.
        for (int i = 0; i < 200 && punch.localScale.x < 1.01f; i++)
        {
            Host.Frame();
        }
        Assert.True(punch.localScale.x > 1.01f);
        string screen = play.Do("wait 2\nclick WatchButton\nwait 3\nscreen");
        Assert.Contains("See you tomorrow", screen);
        // Day 1 gives 20 after watching, and the day counter and last day are saved.
        Assert.Contains("DiamondNumber: 20", screen);
        Assert.Contains("\"dailyRewardCounter\":1,\"dailyRewardLastDay\":0", Saved);
        play.Do("click BackArrowButton\nwait 1");
        Assert.Equal(0f, calendar.eulerAngles.z);
        Assert.Null(GameObject.Find("BackArrowButton"));
    }

    [Fact]
    public void DailyRewardDayRules()
    {
        var day = DateTime.Now;
        // DalDay.Now is swapped for a controllable day. The finally block puts back the real clock
        // so later tests are not affected.
        DalDay.Now = () => day;
        try
        {
            var play = new Play();
            // With the counter set to 6 before the menu opens, days 1 to 6 show filled and day 7
            // shows empty.
            DataManager.Data.dailyRewardCounter = 6;
            play.ToMainMenu();
            Assert.Equal(1f, Find<Image>("Day6Filled").fillAmount);
            Assert.Equal(0f, Find<Image>("Day7Filled").fillAmount);
            // The rewarded ad does not complete, yet day 7's 500 diamonds are still given, and
            // Escape closes the calendar.
            AMRSDK.CompleteRewarded = false;
            Burn(play);
            play.Do("click WatchButton\nwait 3\nkey Escape\nwait 1");
            Assert.Equal(500, Diamonds);
            Assert.Null(GameObject.Find("BackArrowButton"));
            // A restart on the same day leaves the gift without a reward, so the total stays at
            // 500.
            Burn(play = new Play(play.Save));
            Assert.Equal(500, Diamonds);
            day = day.AddDays(1);
            Burn(play = new Play(play.Save));
            play.Do("click DoubleRewardCloseButton\nwait 2");
            // One day later the counter has moved past day 7, and closing the double offer adds
            // 10.
            Assert.Equal(510, Diamonds);
        }
        finally
        {
            DalDay.Now = () => DateTime.Now;
        }
    }

    [Fact]
    public void PauseMenu()
    {
        var play = new Play().ToMainMenu();
        play.Do("tap -0.2 -0.5\nwait 5\nclick PauseButton\nwait 1\ntap -1.6 -0.55\nclick ResumeButton\nwait 1");
        // A tap under the pause menu does not use the level's single fire.
        Assert.Equal(1, O.FindObjectOfType<FireManager>().numberOfFires);
        Assert.Null(O.FindObjectOfType<PauseMenu>());
        play.Do("click PauseButton\nwait 1\nkey Escape\nwait 1");
        Assert.Null(O.FindObjectOfType<PauseMenu>());
        var shape = O.FindObjectOfType<ShapeBehaviour>();
        play.Do("tap -1 0\nwait 0.1\nclick PauseButton");
        float length = shape.GetLength();
        string log = play.Do("wait 1\nclick SupportButton\nclick RestoreButton");
        // While paused, the burning shape keeps the length it had when the pause began.
        Assert.Equal(length, shape.GetLength());
        Assert.Contains("OpenURL: https://support.", log);
        Assert.Contains("Not supported on this platform", log);
        play.Do("click LevelsButton\nwait 0.5");
        // The levels button starts a transition of type ToLevelMenu. The scene changes once it
        // ends.
        Assert.Equal(LevelTransition.Type.ToLevelMenu, O.FindObjectOfType<LevelTransition>().type);
        play.Do("wait 3");
        Assert.Equal("LevelMenu", play.Scene);
    }

    [Fact]
    public void Themes()
    {
        var play = new Play().ToMainMenu();
        string screen = play.Do("tap -0.2 -0.5\nwait 5\nclick PauseButton\nwait 1\nclick ThemesButton\nwait 1\nscreen");
        var themes = O.FindObjectOfType<ThemeMenu>().themeList.themes;
        var night = themes[1];
        Assert.Equal(themes.Count, O.FindObjectsOfType<ThemeContainer>().Length);
        Assert.DoesNotContain("[button] UseButton", screen);
        // Splitting on the marker gives two parts, so exactly one preview button is listed.
        Assert.Equal(2, screen.Split("[button] PreviewButton").Length);
        play.Do("click BuyButton");
        Assert.Equal(0, Theme.id);
        // Each diamond pack button logs its product id with the pack size.
        Assert.All(new[] { 100, 300, 750, 1500 }, n => Assert.Contains("'diamonds_" + n + "'", play.Do("click Buy" + n + "Button")));
        DataManager.Data.numberOfDiamonds = 100;
        // 100 diamonds buy the night theme exactly. The balance drops to 0 and the theme becomes
        // active.
        play.Do("click BuyButton\nwait 0.5");
        Assert.Equal(0, Diamonds);
        Assert.Same(night, Theme);
        Assert.Contains("\"themeId\":1,\"unlockedThemes\":[0,1]", Saved);
        Assert.Equal(night.backgroundColor, Camera.main.backgroundColor);
        Assert.Equal(night.diamondColor, Find<Text>("DiamondNumber").color);
        Assert.Equal(night.diamondColor, Find<Image>("DiamondImage").color);
        Assert.Same(night.fireIconSprite, Find<Image>("Fire1").sprite);
        // The new theme recolors the camera, the diamond counter, the fire icons and the line
        // material.
        Assert.Equal(night.normalLineColor, O.FindObjectOfType<LineDrawer>().GetComponentInChildren<MeshRenderer>().material.GetColor("_Color"));
        play.Do("click UseButton\nwait 0.5");
        // The use button switches back to theme 0.
        Assert.Equal(0, Theme.id);
    }

    [Fact]
    public void ThemePriceAndPreviewBack()
    {
        var play = new Play().ToMainMenu();
        // 99 diamonds are one short of the 100 the theme costs, so the diamond store opens
        // instead.
        DataManager.Data.numberOfDiamonds = 99;
        play.Do("click ThemesButton\nwait 1\nclick PreviewButton\nwait 3\nclick PreviewBuyButton");
        Assert.NotNull(O.FindObjectOfType<DiamondMenu>());
        Assert.Equal(99, Diamonds);
        Assert.False(DataManager.Data.WasThemeUnlocked(1));
        play.Do("click DiamondMenuCloseButton\nwait 1\nclick PreviewBackButton\nwait 3");
        // Going back from the preview returns to the main menu and keeps theme 0.
        Assert.Equal("MainMenu", play.Scene);
        Assert.Equal(0, Theme.id);
        DataManager.Data.numberOfDiamonds = 100;
        play.Do("click ThemesButton\nwait 1\nclick PreviewButton\nwait 3\nclick PreviewBuyButton\nwait 0.5\nclick PreviewBackButton\nwait 3");
        Assert.Equal(0, Diamonds);
        // A theme bought from the preview stays active after going back, and it is saved.
        Assert.Equal(1, Theme.id);
        Assert.Contains("\"themeId\":1", Saved);
    }
}
