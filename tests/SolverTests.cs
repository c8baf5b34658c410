/*
 * Checks the level solvers: the dev window's S key, which solves the level it opens; a recording
 * solver that taps hints and closes popups; and the Test component, which rates a level's
 * difficulty by trying touches. Until steps the game in tenths of a second while scanning its
 * output, and Growing spots a generated circle that is already burning.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SolverTests
{
    static GameData D => DataManager.Data;

    // Plays 0.1 s steps (each followed by the script) until done(output) or max steps; the output.
    static string Until(Play p, System.Func<string, bool> done, int max, string script = "")
    {
        string log = "";
        // done is checked before each step, so a condition already true of the empty log plays no
        // step; after max steps the method returns anyway and the caller's asserts decide.
        for (int i = 0; i < max && !done(log); i++) log += p.Do("wait 0.1\n" + script);
        return log;
    }

    // A generator's explosion lit the circle it made, which still grows.
    static bool Growing() => Object.FindObjectsOfType<ShapeBehaviour>()
        .Any(s => s.name == "GeneratedShape" && s.NumberOfBurningPoints > 0 && s.transform.localScale.x < 1);

    /// <summary>
    /// First checks that the 15 levels together use each feature code, all three controller types,
    /// secondary lines, extra prefabs and both kinds of hint, then has S solve each level in turn.
    /// </summary>
    [Fact]
    public void DevModeSolverPassesEveryLevelWhichTogetherUseEveryFeature()
    {
        var p = new Play(dev: true).ToMainMenu();
        var levels = Enumerable.Range(1, 15).Select(n => CustomSceneManager.LevelList.GetLevelInfo(n)).ToList();
        var data = levels.Select(l => l.LevelData).ToList();
        var hints = data.SelectMany(d => d.hints).ToList();
        Assert.Equal("_nf_gf_mp_ms", string.Concat(new[] { "_nf", "_gf", "_mp", "_ms" }.Where(f => data.Any(d => d.GetLevelCode().Contains(f)))));
        Assert.Equal("012", string.Concat(data.SelectMany(d => d.shapeTransformControllers).Select(c => c.type).Distinct().OrderBy(t => t)));
        Assert.True(data.Any(d => d.shapes.Any(s => s.secondaryLine)) && levels[0].extraPrefabs.Length > 0);
        Assert.Contains(hints, h => h.condition >= 0 && h.waitingDuration > 0);
        Assert.Contains(hints, h => h.startTime >= 0 && h.endTime > h.startTime && h.parentShapeId >= 0 && h.fixScale);

        // The controller levels wait for the player's drag (8) or hold (11 rotate, 12 scale) before their hints show.
        string[] drag = { "down -1.2 1.5\nmove -0.6 0.9\nmove 0 0.3\nup", "down -0.8 0.6\nwait 3.5\nup", "down 1.2 1.6\nwait 3.5\nup" };
        for (int n = 1; n <= 15; n++)
        {
            // Each level after the first gets a fresh dev Play; setting lastLevel to n makes S
            // open level n.
            p = n == 1 ? p : new Play(dev: true).ToMainMenu();
            D.lastLevel = n;
            string log = p.Do("key S\nwait 2\n" + (n == 8 ? drag[0] : n == 11 ? drag[1] : n == 12 ? drag[2] : ""));
            bool grows = false;
            // grows stays set across steps, so a single sighting of a burning generated circle
            // counts; only levels 10 and 13 show one.
            log += Until(p, l => { grows |= Growing(); return l.Contains("Level: " + n + " "); }, 100);
            Assert.Contains("DevWindow: solving level " + n, log);
            Assert.Contains("Level: " + n + " Passed", log);
            Assert.Equal(n == 10 || n == 13, grows);
        }
    }

    [Fact]
    public void EverySKeySolvesTheLevelItOpensPastTheEndTheLast()
    {
        var p = new Play(dev: true).ToMainMenu();
        p.Do("key S");
        Until(p, l => l.Contains("Level: 1 Passed"), 100);
        // 16 is past the last of the 15 levels, so S opens and solves level 15.
        D.lastLevel = 16;
        // Returns to the main menu so that the next S starts from there with the new lastLevel.
        CustomSceneManager.DoTransition(new TransitionInfo(0, "Game", "MainMenu"));
        string log = p.Do("wait 3\nkey S") + Until(p, l => l.Contains("Level: 15 "), 100);
        Assert.Contains("DevWindow: solving level 15", log);
        Assert.Contains("Level: 15 Passed", log);
    }

    [Fact]
    public void DevWindowDoesNothingOutsideADevelopmentBuild()
    {
        var p = new Play().ToMainMenu();
        Assert.DoesNotContain("DevWindow", p.Do("key S\nwait 3"));
        Assert.Equal("MainMenu", p.Scene);
        Assert.Null(Object.FindObjectOfType<LevelSolver>());
    }

    [Fact]
    public void RecordingSolverClosesPopupsAndTapsHintsAcrossLevels()
    {
        var p = new Play().ToMainMenu();
        p.Do("tap 0 -0.5\nwait 5\nclick HintButton\nwait 1");
        new GameObject("Rec").AddComponent<RecordingSolver>();
        // Clicking ContinueButton after each step gets past level ends until level 3 is reached;
        // Split gives one more part than there are matches, so minus one counts the Record lines.
        string log = Until(p, l => D.lastLevel > 2, 200, "click ContinueButton");
        Assert.Contains("Popup: HintMenu", log);
        Assert.Equal(2, log.Split("Record").Length - 1);
        Assert.Equal(3, D.lastLevel);
        Assert.True(D.adsRemoved);
    }

    [Fact]
    public void TestMeasuresDifficultyFromPointsAlongTheLines()
    {
        var p = new Play().ToMainMenu();
        (D.lastLevel, D.firstOpen) = (8, false);
        p.Do("tap 0 -0.5\nwait 5\nclick 8\nwait 3");
        var list = ScriptableObject.CreateInstance<LevelList>();
        list.levels = new[] { CustomSceneManager.LevelList.levels[7] };
        var go = new GameObject("Test");
        // Added while the object is inactive, so levelList is set before the component wakes,
        // limiting it to level 8.
        go.SetActive(false);
        go.AddComponent<Test>().levelList = list;
        go.SetActive(true);
        // Level 8 with its square not moved: no single touch among the 19 points (line 7, square 12) solves it.
        string log = p.Do("key Space") + Until(p, l => l.Contains("Difficulty"), 300);
        Assert.Contains("Test18, 19", log);
        // Each of the 19 touches ends in its own GameOver.
        Assert.Equal(19, log.Split("GameOver").Length - 1);
        Assert.Contains("Difficulty: 1", log);
    }
}
