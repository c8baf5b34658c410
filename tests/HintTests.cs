using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HintTests
{
    readonly ITestOutputHelper o;
    public HintTests(ITestOutputHelper o) { this.o = o; }

    static Play Level(int n, int hints = 0, int diamonds = 0, bool tutorialSeen = true)
    {
        var p = new Play().ToMainMenu();
        GameData d = DataManager.Data;
        d.firstOpen = false;
        d.numberOfHints = hints;
        d.numberOfDiamonds = diamonds;
        d.hintTutorialShowed = tutorialSeen;
        DataManager.Save();
        p.Do("tap 0 -0.5\nwait 5\nclick " + n + "\nwait 3");
        return p;
    }

    static Hint H(int id) { return GameObject.Find("Hint " + id).GetComponent<Hint>(); }
    string St(int id) { var h = H(id); return $"hint{id} act={h.Active} done={h.Done} circle={h.hint.activeSelf} center={h.hintCenter.activeSelf} pos={h.transform.position} scale={h.hint.transform.localScale} t={MovementsPeriodController.Instance?.timer}"; }

    [Fact]
    public void Explore()
    {
        var p = Level(2, hints: 2);
        o.WriteLine(p.Scene + " " + St(0));
        o.WriteLine(p.Do("click HintButton\nwait 1\nclick UseHintButton\nwait 1"));
        o.WriteLine(St(0));
        p.Do("tap 0 -0.3\nwait 0.1");
        o.WriteLine(St(0));
        p.Do("wait 1");
        o.WriteLine(St(0));
    }
}
