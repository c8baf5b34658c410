using System;
using System.Linq;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class MenuTests
{
    readonly ITestOutputHelper o;
    public MenuTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        var play = new Play().ToMainMenu();
        DataManager.Data.numberOfDiamonds = 150;
        o.WriteLine(play.Do("click ThemesButton\nwait 1"));
        var cam = Camera.main;
        o.WriteLine("bg " + cam.backgroundColor + " theme " + GameThemeManager.Theme.themeName);
        o.WriteLine(play.Do("click BuyButton\nwait 1\nscreen"));
        o.WriteLine("bg " + cam.backgroundColor + " theme " + GameThemeManager.Theme.themeName + " d " + DataManager.Data.numberOfDiamonds);
        o.WriteLine(play.Do("click UseButton\nwait 1\nscreen"));
        o.WriteLine("bg " + cam.backgroundColor + " theme " + GameThemeManager.Theme.themeName + " d " + DataManager.Data.numberOfDiamonds);
        o.WriteLine(play.Do("click PreviewButton\nwait 3\nscreen"));
        o.WriteLine("bg " + Camera.main.backgroundColor + " theme " + GameThemeManager.Theme.themeName + " d " + DataManager.Data.numberOfDiamonds);
        o.WriteLine(play.Do("click PreviewBackButton\nwait 3\nscreen"));
        o.WriteLine("bg " + Camera.main.backgroundColor + " theme " + GameThemeManager.Theme.themeName + " d " + DataManager.Data.numberOfDiamonds);
    }
}
