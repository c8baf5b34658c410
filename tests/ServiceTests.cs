/*
 * Drives the game through scripted input to check the store, ads, analytics, localized texts,
 * sound switches and pause notifications. Level edits the save, relaunches from it and opens a
 * chosen level. Fourth presets the stored interstitial counter, so that one scripted restart or
 * level end lands on the fourth. Solve turns a level's hints into taps. Tests share
 * DataManager.Data, PlayerPrefs and the static switches on TestStore, so each test sets the ones
 * it relies on before acting.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AMR;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests
{
    /// <summary>
    /// Appended several times to count restarts one by one; the wait lets each restart finish
    /// before the next click.
    /// </summary>
    const string Restart = "click RestartButton\nwait 3\n";

    // Level n, on a save past level 15 (day's gift taken).
    static Play Level(int n, bool noAds = false)
    {
        var p = new Play().ToMainMenu();
        GameData d = DataManager.Data;
        (d.lastLevel, d.firstOpen, d.dailyRewardLastDay, d.adsRemoved) = (16, false, 0, noAds);
        DataManager.Save();
        // A second Play started from the saved file begins with the edited values; the first one
        // had already loaded its data.
        p = new Play(p.Save);
        // Taps the play shape at (0, -0.5) on the main menu, then clicks the level button named by
        // the number n.
        p.Do("wait 4\ntap 0 -0.5\nwait 5\nclick " + n + "\nwait 3");
        return p;
    }

    // The next counted level end or restart is the fourth.
    static string Fourth(Play p, string script)
    {
        // Presetting 3 saves playing three counted events first, so the first counted event in the
        // script makes four.
        PlayerPrefs.SetInt("GameState.InterKey", 3);
        return p.Do(script);
    }

    // Taps level n's hints.
    static string Solve(int n) => string.Concat(CustomSceneManager.LevelList.GetLevelInfo(n).LevelData.hints
        .Select(h => FormattableString.Invariant($"tap {h.localPosition.x} {h.localPosition.y}\nwait 1.5\n")));

    /// <summary>
    /// Without TestStore paying, a purchase ends as unpaid and leaves neither a loading popup nor
    /// ads removed; once it pays and accepts receipts, ads removal is saved, the banner hides, the
    /// purchase is logged and the button leaves the screen.
    /// </summary>
    [Fact]
    public void PurchasesAnswerUnpaidUnlessTheStorePays()
    {
        var p = new Play();
        // The product list reaches the log once store setup runs after the policy is accepted.
        Assert.Contains("remove_ads, diamonds_100, diamonds_300, diamonds_750, diamonds_1500", p.Do("click AcceptButton\nwait 2"));
        Assert.Contains("unpaid", p.Do("click RemoveAdsButton"));
        Assert.True(Object.FindObjectOfType<LoadingPopup>() == null && !DataManager.Data.adsRemoved);
        // Two shows followed by one hide leave no popup after 0.1 s, so a second show doesn't
        // stack a popup that needs its own hide.
        LoadingPopup.ShowLoadingPopup();
        LoadingPopup.ShowLoadingPopup();
        LoadingPopup.HideLoadingPopup();
        p.Do("wait 0.1");
        Assert.True(Object.FindObjectOfType<LoadingPopup>() == null);
        // Both switches are needed: paying alone ends as an invalid purchase, as the next test
        // shows.
        TestStore.PayNextPurchase = TestStore.AcceptReceipts = true;
        string log = p.Do("click RemoveAdsButton\nscreen");
        Assert.Contains("\"adsRemoved\":true", MenuTests.Saved);
        Assert.Contains("AMR hideBanner", log);
        Assert.Contains("remove_ads {class_name=MainMenuButtons", log);
        Assert.DoesNotContain("[button] RemoveAdsButton", log);
    }

    /// <summary>
    /// Worked case: starting with d diamonds, the unaccepted 100 purchase adds nothing and the
    /// accepted 300 one adds 300, so the expected pair is (d + 300, 1), with BuyDiamondsEvent
    /// raised once.
    /// </summary>
    [Fact]
    public void ReceiptsDecideWhatAPurchaseGives()
    {
        var p = Level(6);
        int bought = 0, diamonds = DataManager.Data.numberOfDiamonds;
        Action count = () => bought++;
        IAPManager.BuyDiamondsEvent += count;
        TestStore.PayNextPurchase = true;
        Assert.Contains("invalid_purchase {", p.Do("click DiamondButton\nwait 1\nclick Buy100Button"));
        TestStore.PayNextPurchase = TestStore.AcceptReceipts = true;
        Assert.Contains("diamonds_300 {class_name=DiamondMenu", p.Do("click Buy300Button"));
        // Removed before the assertions, since the static event would otherwise keep holding this
        // test's local handler.
        IAPManager.BuyDiamondsEvent -= count;
        Assert.Equal((diamonds + 300, 1), (DataManager.Data.numberOfDiamonds, bought));
        // A purchase failing as a duplicate transaction still ends with ads removed and no banner.
        TestStore.NextFailure = PurchaseFailureReason.DuplicateTransaction;
        IAPManager.Instance.BuyRemoveAds("test");
        p.Do("wait 0.1");
        Assert.True(DataManager.Data.adsRemoved && !AMRSDK.BannerVisible);
    }

    /// <summary>
    /// Three restarts pass without an interstitial even after a rewarded ad; the fourth shows one
    /// with music muted, and after it the remove-ads offer appears and music unmutes.
    /// </summary>
    [Fact]
    public void InterstitialOnEveryFourthRestartWithMusicMuted()
    {
        var p = Level(6);
        AudioSource music = SoundManager.Instance.backgroundAudioSource;
        AdsManager.Instance.ShowRewarded(null);
        Assert.DoesNotContain("showInterstitial", p.Do("wait 1\n" + Restart + Restart + Restart));
        // The rewarded ad shown with a null callback doesn't leave the next one unready.
        Assert.True(AdsManager.Instance.IsRewardedReady());
        Assert.Contains("showInterstitial: showing", p.Do("click RestartButton\nwait 0.5"));
        Assert.True(music.mute);
        Assert.Contains("BuyRemoveAdsButton", p.Do("wait 3\nscreen"));
        Assert.False(music.mute);
        p.Do("click RemoveAdsCloseButton\nwait 1\nkey Escape\nwait 3");
        Assert.False(AMRSDK.BannerVisible);
    }

    /// <summary>
    /// Levels 5 and 8, and a level played with ads removed, skip the interstitial even on the
    /// fourth count; the banner shows only while ads are on.
    /// </summary>
    [Fact]
    public void InterstitialExceptionsAndPopupTriggers()
    {
        foreach (var (n, noAds) in new[] { (5, false), (8, false), (6, true) })
        {
            var q = Level(n, noAds);
            Assert.Equal(!noAds, AMRSDK.BannerVisible);
            Assert.DoesNotContain("showInterstitial", Fourth(q, Restart));
        }
        // The fourth count falls on level 15's end, where the rate popup shows and no interstitial
        // does; the next fourth count, at level 13's end, shows one.
        var p = Level(15);
        string log = Fourth(p, Solve(15) + "wait 8\nclick 13\nwait 3\nscreen");
        Assert.DoesNotContain("showInterstitial", log);
        Assert.Contains("[button] RateButton", log);
        log = Fourth(p, "click RateUsCloseButton\nwait 1\n" + Solve(13) + "wait 8");
        Assert.Contains("showInterstitial: showing", log);
        // Each pass presets the count so its single restart is a fourth; the remove-ads offer
        // comes back only on the eighth such restart.
        for (int i = 1; i <= 8; i++)
        {
            log = Fourth(p, "click RemoveAdsCloseButton\nwait 1\n" + Restart + "screen");
            Assert.Equal(i == 8, log.Contains("BuyRemoveAdsButton"));
        }
    }

    /// <summary>
    /// Every event carries the same common fields, and sn numbers all logged events from 1 upward.
    /// </summary>
    [Fact]
    public void AnalyticsCommonParametersAndSequenceNumber()
    {
        var p = Level(6);
        Fourth(p, Restart);
        string log = p.Log.ToString();
        // The expected strings list keys alphabetically, so level_index and fb_level fall between
        // the common parts.
        string g = ABTest.Group, common = "{data_version=4, day=0, ", firstOpen = "first_open_date=" + Pelnelin.DalDay.GetFirstOpenDate() + ", group=" + g;
        Assert.Contains("Analytics: ab_test_" + g + " " + common + firstOpen + ", sn=1}", log);
        Assert.Contains("Analytics: inter " + common + firstOpen + ", level_index=6, sn=", log);
        Assert.Contains("LogAppEvent: inter " + common + "fb_level=6, " + firstOpen + "}", log);
        Assert.Contains("DesignEvent: inter 1", log);
        Assert.Contains("trackRichEvent: inter {}", log);
        // Range(1, count) equals the list only if the first sn is 1 and each later one is one
        // more, as in 1,2,3; a gap or a repeat such as 1,2,2 fails.
        var sn = Regex.Matches(log, @"sn=(\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        Assert.Equal(Enumerable.Range(1, sn.Count), sn);
    }

    /// <summary>
    /// Runs the console host on a fresh save in Turkish, then feeds Localizer a small table to
    /// check argument filling and missing ids.
    /// </summary>
    [Fact]
    public void TextsInTheSystemLanguageFromTheTable()
    {
        // The host, on a new save, on a device in Turkish.
        string script = Path.GetTempFileName();
        File.WriteAllText(script, "click AcceptButton\nwait 2\nclick DiamondButton\nwait 1\nscreen");
        // A reset host, a new data directory and the language variable make Main start like a
        // first launch on a Turkish device.
        Host.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("ignis").FullName;
        Environment.SetEnvironmentVariable("IGNIS_LANGUAGE", "Turkish");
        TextWriter console = Console.Out;
        var output = new StringWriter();
        try
        {
            Console.SetOut(output);
            Program.Main(new[] { script });
            string log = output.ToString();
            Assert.Contains("RateUsButtonText: BİZİ DEĞERLENDİR", log);
            Assert.Contains("Title: ELMASLAR", log);
            // The table is loaded only once during the whole run.
            Assert.Single(Regex.Matches(log, "Localizer is Loading"));
            Localizer.Instance.textAsset = new TextAsset("id,tr,en\nX,%s-%s*%s,y\n");
            Localizer.Load();
            // Trace: the tr column's %s take a, b and c in order, giving a-b*c, and then '-' comes
            // out as a newline and '*' as a comma.
            Assert.Equal("a\nb,c", Localizer.GetText("X", "a", "b", "c"));
            // Columns other than the current language are still stored under their header.
            Assert.Equal("y", Localizer.Instance.lookUp["en"]["X"]);
            // An id missing from the table comes back as itself with the [W] prefix.
            Assert.Equal("[W]Z", Localizer.GetText("Z"));
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("IGNIS_LANGUAGE", null);
            // Restores English so later tests don't read Turkish texts.
            Application.systemLanguage = SystemLanguage.English;
        }
    }

    /// <summary>
    /// Turning sound and music off saves both flags, swaps the sprite and stops music; turning them
    /// on again plays music and exactly one more one-shot effect.
    /// </summary>
    [Fact]
    public void SoundAndMusicButtonsSwitchWhatPlays()
    {
        var p = new Play().ToMainMenu();
        AudioSource effects = SoundManager.Instance.effectsAudioSource, music = SoundManager.Instance.backgroundAudioSource;
        p.Do("click SoundButton\nclick MusicButton\npause");
        Assert.Contains("\"soundOn\":false,\"musicOn\":false", MenuTests.Saved);
        Assert.Equal("Art/SoundOff", GameObject.Find("SoundButton").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(DataManager.Data.soundOn || DataManager.Data.musicOn || music.isPlaying);
        int shots = effects.OneShotCount;
        p.Do("click SoundButton\nclick MusicButton");
        Assert.Equal((true, shots + 1), (music.isPlaying, effects.OneShotCount));
        // Quitting saves the state again, now with both switches on.
        p.Do("quit");
        Assert.Contains("\"soundOn\":true,\"musicOn\":true", MenuTests.Saved);
        // A tap in level 1 leaves two counting sound effects, pitched 1.05 and 1.1.
        Level(1).Do("tap 0 0\nwait 2");
        Assert.Equal("1.05 1.1", string.Join(" ", Object.FindObjectsOfType<SoundEffectController>()
            .Where(s => s.increaseCounterBy > 0).Select(s => s.GetComponent<AudioSource>().pitch)));
    }

    /// <summary>
    /// Pause clears earlier notifications, then schedules five at 1, 3, 5, 10 and 15 days, each
    /// with NOTIFICATION_i as its text.
    /// </summary>
    [Fact]
    public void PauseSchedulesFiveLocalizedNotifications()
    {
        string log = new Play().ToMainMenu().Do("pause");
        int at = log.IndexOf("LocalNotification ClearNotifications");
        for (int i = 0; i < 5; i++)
        {
            // A day is 86400000 ms, so i = 3 looks for delayMs=864000000; each search starts from
            // the previous match, which checks the order too.
            at = log.IndexOf("delayMs=" + new[] { 1, 3, 5, 10, 15 }[i] * 86400000L + " title=Ignis message="
                + Localizer.GetText("NOTIFICATION_" + i), at);
            Assert.True(at > 0);
        }
    }
}
