/*
 * Checks hints in real levels, starting from a save written beforehand. The hint menu spends, buys
 * and shakes. Circles follow moving shapes, show only inside a movement window and wait for
 * earlier hints. Controller hints aim and snap, the hint button is highlighted after repeated
 * restarts, and the free-hint tutorial runs once. Each test reaches its level through the Level
 * helper and then inspects Hint objects by name.
 */
using UnityEngine;
using Xunit;

public class HintTests
{
    static GameData D => DataManager.Data;

    // The main menu, then level n from the level menu (all levels open).
    static Play Level(int n, int hints = 0, int diamonds = 0, bool tutorialSeen = true, params int[] unlocked)
    {
        var p = new Play().ToMainMenu();
        D.firstOpen = false;
        D.lastLevel = 15;
        D.numberOfHints = hints;
        D.numberOfDiamonds = diamonds;
        D.hintTutorialShowed = tutorialSeen;
        // Unlocked hint ids are level numbers, as the saved "unlockedHints":[2] after using a hint
        // in level 2 shows. A level listed here shows its hint without spending one.
        D.unlockedHints.AddRange(unlocked);
        // The save is written before the menus open, so the level menu and level read these
        // values.
        DataManager.Save();
        p.Do("tap 0 -0.5\nwait 5\nclick " + n + "\nwait 3");
        return p;
    }

    static Hint H(int id) => GameObject.Find("Hint " + id).GetComponent<Hint>();
    /// <summary>
    /// A hint counts as visible only when both the hint and its center object are active.
    /// </summary>
    static bool Center(int id) => H(id).hint.activeSelf && H(id).hintCenter.activeSelf;
    static Transform Shape(int id) => GameObject.Find("Shape " + id).transform;
    static float Timer => MovementsPeriodController.Instance.timer;

    // Largest |value| over some frames.
    static float Max(System.Func<float> value, int frames = 20)
    {
        float m = 0;
        // The loop's increment advances one frame after each sample. With 20 frames that is 20
        // samples, at a time span that depends on Host.Frame.
        for (int i = 0; i < frames; i++, Host.Frame())
        {
            m = Mathf.Max(m, Mathf.Abs(value()));
        }
        return m;
    }

    [Fact]
    public void HintMenuUsesAHintAndTheCircleShrinksWhenLit()
    {
        var p = Level(2, hints: 1);
        Assert.False(Center(0));
        Assert.Contains("NumberOfHints: 1", p.Do("click HintButton\nwait 1\nscreen"));
        // Using the hint takes 1 to 0 and records level 2 as unlocked in the save.
        p.Do("click UseHintButton\nwait 1");
        Assert.Equal(0, D.numberOfHints);
        Assert.Contains("\"unlockedHints\":[2]", MenuTests.Saved);
        Assert.True(Center(0));
        p.Do("tap 0 -0.3\nwait 1");
        Assert.True(H(0).Done);
        // Once its line is lit the hint is done, and its circle has shrunk to zero scale.
        Assert.Equal(Vector3.zero, H(0).hint.transform.localScale);
    }

    [Fact]
    public void UseWithNoneShakesBuyNeedsDiamondsUnlockedShowsFree()
    {
        var p = Level(2, diamonds: 130);
        p.Do("click HintButton\nwait 1\nclick UseHintButton");
        var menu = Object.FindObjectOfType<HintMenu>();
        // With no hints, Use shakes the counter text. An x offset above 1 at any sampled frame
        // counts as a shake.
        Assert.True(Max(() => menu.numberOfHintText.rectTransform.anchoredPosition.x) > 1);
        Assert.False(D.WasHintUnlocked(2));
        Assert.Contains("hint_buy", p.Do("click Buy5HintsButton"));
        // Five hints cost 100 diamonds, 130 minus 100 leaving 30, and the label updates at once.
        Assert.Equal((30, 5, "5"), (D.numberOfDiamonds, D.numberOfHints, menu.numberOfHintText.text));
        // With only 30 diamonds the second buy opens the diamond store and changes nothing.
        Assert.Contains("[button] Buy100Button", p.Do("click Buy5HintsButton\nwait 0.5\nscreen"));
        Assert.Equal((30, 5), (D.numberOfDiamonds, D.numberOfHints));
        D.UnlockHint(2);
        // After the unlock, Use shows the hint and still leaves the count at 5.
        p.Do("click DiamondMenuCloseButton\nwait 1\nclick UseHintButton\nwait 1");
        Assert.Equal(5, D.numberOfHints);
        Assert.True(Center(0));
    }

    [Fact]
    public void CirclesRideTheirShapeKeepTheirWindowAndWaitForTheirCondition()
    {
        var p = Level(14, 0, 0, true, 14, 6, 9);
        var x = Shape(0).position.x;
        p.Do("wait 0.5");
        Assert.True(Center(0));
        // The shape moves during the level, and the circle keeps its position equal to the
        // shape's.
        Assert.NotEqual(x, Shape(0).position.x);
        Assert.Equal(Shape(0).position, H(0).transform.position);

        p.Do("key Escape\nwait 3\nclick 6\nwait 3");
        bool inside = false, outside = false;
        // The timer is sampled over 250 frames. The loop must see the window both open and closed,
        // and a 0.1 s margin on each side stays unchecked.
        for (int i = 0; i < 250; i++, Host.Frame())
        {
            float t = Timer;
            if (t > 0.85f && t < 1.45f) { Assert.True(Center(0)); inside = true; }
            if (t < 0.75f || t > 1.55f) { Assert.False(Center(0)); outside = true; }
        }
        Assert.True(inside && outside);

        p.Do("key Escape\nwait 3\nclick 9\nwait 3");
        Assert.True(Center(0));
        // The second circle waits at (0, -1.5) until the first hint is done.
        Assert.False(Center(1));
        Assert.Equal(new Vector3(0, -1.5f, 0), H(1).transform.position);
        p.Do("tap 0 -1.5\nwait 0.5\ntap 0 1.8\nwait 0.6");
        Assert.True(H(0).Done);
        // The second hint neither shows nor finishes 0.6 s after the first is done, but it does by
        // 1.2 s.
        Assert.False(H(1).Done || Center(1));
        p.Do("wait 0.6");
        Assert.True(Center(1));
    }

    [Fact]
    public void ControllerHintsPointTheWayAndSnapWhenMovedThatWay()
    {
        var p = Level(8, 0, 0, true, 8, 11);
        var c = Object.FindObjectOfType<ShapeTransformControllerHint>();
        // The arrow points 225 degrees, give or take 1, toward the direction the shape should
        // move.
        Assert.Equal(225f, c.hintArrowContainer.eulerAngles.z, 1f);
        Assert.False(H(0).hint.activeSelf);
        // Dragging the controller from (-1.2, 1.5) toward (0, 0.3) snaps the shape to (0, 1),
        // which then shows the next circle.
        p.Do("down -1.2 1.5\nmove -0.6 0.9\nmove 0 0.3\nup\nwait 0.5");
        Assert.Equal(new Vector3(0, 1, 0), Shape(1).position);
        Assert.True(Center(0));

        p.Do("key Escape\nwait 3\nclick 11\nwait 3\ndown -0.8 0.6\nwait 1");
        // While held, the controller turns the shape to about 60 degrees within 1 s.
        Assert.Equal(60f, Shape(0).eulerAngles.z, 2f);
        p.Do("wait 3\nup");
        Assert.Equal(0f, Shape(0).eulerAngles.z);
        // After release the shape is at 0 degrees and no controller remains.
        Assert.Null(Object.FindObjectOfType<ShapeTransformController>());
    }

    [Fact]
    public void HintButtonHighlightedOnTheThirdRestartInARow()
    {
        var p = Level(4);
        p.Do("key Escape\nwait 3\nclick 5\nwait 3");
        for (int i = 1; i <= 3; i++)
        {
            p.Do("click RestartButton\nwait 2");
            var hints = GameObject.Find("HintContainer").transform;
            // rotation.z is a quaternion component, so 0.05 is about 5.7 degrees of wiggle. Only
            // the third restart may produce it.
            Assert.Equal(i == 3, Max(() => hints.rotation.z) > 0.05f);
        }
    }

    [Fact]
    public void FreeHintTutorialGivesTwoHintsOnce()
    {
        var p = Level(3, tutorialSeen: false);
        // The tutorial's free hint is used, and its line is lit at (0, -1.4).
        p.Do("click TutorialHintButton\nclick TutorialUseHintButton\nwait 2\ntap 0 -1.4\nwait 1.5");
        Assert.DoesNotContain("ThanksButton", p.Do("screen"));
        // The thanks button appears between 1.5 s and 2.5 s after the tap.
        Assert.Contains("ThanksButton", p.Do("wait 1\nscreen"));
        p.Do("click ThanksButton\nwait 1");
        // The substring also fixes the field order in the saved JSON. Two free hints, the tutorial
        // flag and level 3 are saved together.
        Assert.Contains("\"numberOfHints\":2,\"hintTutorialShowed\":true,\"unlockedHints\":[3]", MenuTests.Saved);
        Assert.False(GameState.Paused);
        Assert.DoesNotContain("TutorialHintButton", p.Do("click RestartButton\nwait 2\nscreen"));
        // After a restart the tutorial is gone, and level 3's unlocked hint shows at once.
        Assert.True(Center(0));
    }
}
