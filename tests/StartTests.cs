using Xunit;

public class StartTests
{
    [Fact]
    public void PolicyPopupUntilAcceptedThenMainMenu()
    {
        var play = new Play();
        string screen = play.Do("screen");
        Assert.Contains("[button] AcceptButton", screen);
        Assert.Contains("Privacy Policy", screen);
        string sdks = play.Do("click AcceptButton\nwait 2");
        Assert.Equal("MainMenu", play.Scene);
        Assert.Contains("Facebook Init", sdks);
        Assert.Contains("GameAnalytics Initialize", sdks);
        Assert.Contains("AppsFlyer init", sdks);
        Assert.Contains("Purchasing Initialize", sdks);
        Assert.Contains("AMR startWithConfig", sdks);

        var again = new Play(play.Save);
        again.Do("wait 3");
        Assert.Equal("MainMenu", again.Scene);
    }
}
