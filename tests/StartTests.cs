/*
 * Checks the first launch: the policy popup holds the game until it is accepted, acceptance starts
 * the SDKs and the main menu, and a later launch from the same save goes straight to the menu. It
 * also checks the main menu's play shape and the level menu's locked and unlocked buttons.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void PolicyPopupUntilAcceptedThenMainMenu()
    {
        var play = new Play();
        string screen = play.Do("screen");
        Assert.Contains("[button] AcceptButton", screen);
        Assert.Contains("[link http://studio.example/policy/ignis.html @ 0.609,1.042]", screen);
        // Tapping a second point on the same text line opens another link than the one listed on
        // screen.
        Assert.Contains("OpenURL: http://studio.example/policy/terms_and_conditions.html", play.Do("tap 1.826 1.042"));
        string sdks = play.Do("click AcceptButton\nwait 2");
        Assert.Equal("MainMenu", play.Scene);
        Assert.Contains("Facebook Init", sdks);
        Assert.Contains("GameAnalytics Initialize", sdks);
        Assert.Contains("AppsFlyer init", sdks);
        Assert.Contains("Purchasing Initialize", sdks);
        Assert.Contains("AMR startWithConfig", sdks);

        // Relaunching from the saved file shows that acceptance was stored.
        var again = new Play(play.Save);
        again.Do("wait 3");
        Assert.Equal("MainMenu", again.Scene);
    }
}

public class MenuFlowTests
{
    [Fact]
    public void PlayShapeOpensLevelOneFirstThenTheLevelMenu()
    {
        // While the save is new, the play shape starts level 1 and the FirstTutorial lines go
        // away; afterwards the same tap opens the level menu.
        var play = new Play().ToMainMenu();
        Assert.Contains("FirstTutorial:", play.Do("screen"));
        Assert.DoesNotContain("FirstTutorial:", play.Do("tap 0 -0.5\nwait 0.5\nscreen"));
        play.Do("wait 5");
        Assert.Equal("Game", play.Scene);
        Assert.Equal(1, CustomSceneManager.CurrentLevel);
        play.Do("key Escape\nwait 3\nclick MainMenuButton\nwait 3");
        Assert.Equal("MainMenu", play.Scene);
        Assert.DoesNotContain("FirstTutorial:", play.Do("screen"));
        play.Do("tap 0 -0.5\nwait 5");
        Assert.Equal("LevelMenu", play.Scene);
    }

    [Fact]
    public void LevelMenuShowsChaptersAndOpensOnlyUnlockedLevels()
    {
        var play = new Play().ToMainMenu();
        // Clearing firstOpen makes the play shape open the level menu at once.
        DataManager.Data.firstOpen = false;
        string screen = play.Do("tap 0 -0.5\nwait 5\nscreen");
        // Both chapters start at zero progress and only level 1 is unlocked, so clicking 2 leaves
        // the level menu in place.
        Assert.Contains("Title: Spark\nProgress: 0/8\nLevelNo: 1\nTitle: Flame\nProgress: 0/7", screen);
        play.Do("click 2\nwait 2");
        Assert.Equal("LevelMenu", play.Scene);
        Assert.Contains("ChapterTitle: Spark", play.Do("click 1\nwait 0.3\nscreen"));
        play.Do("wait 3");
        Assert.Equal("Game", play.Scene);
        Assert.Equal(1, CustomSceneManager.CurrentLevel);
        play.Do("key Escape\nwait 3\nkey Escape\nwait 3");
        Assert.Equal("MainMenu", play.Scene);
    }
}
