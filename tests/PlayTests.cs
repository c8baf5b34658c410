/*
 * Plays levels from the inside. Open jumps straight into the Game scene with DoTransition,
 * skipping the level menu. Find and Clear then give direct access to scene objects and shapes. The
 * tests cover tapping to complete a level, scene changes after restart, Escape and the last level,
 * transform controllers, and the end-of-chapter transition.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class PlayTests
{
    internal static Play Open(int level)
    {
        var p = new Play().ToMainMenu();
        // TransitionInfo names the source and target scenes and the level number, so the level
        // menu is skipped.
        CustomSceneManager.DoTransition(new TransitionInfo(0, "MainMenu", "Game", level));
        p.Do("wait 2");
        return p;
    }

    internal static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Destroying every shape in the default group counts as clearing the level.
    /// </summary>
    static void Clear() => ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).shapeList.ForEach(s => Object.Destroy(s.gameObject));

    [Fact]
    public void TapsLightLinesUntilCompleteContinueOpensNext()
    {
        var p = Open(1);
        // Triggers are the animator triggers set on the first fire icon. They stay empty until the
        // fire is used.
        var used = Find<NumberOfFire>().fires[0].GetComponent<Animator>().Triggers;
        var tut = Find<Tutorial>();
        var hint = Find<Hint>().transform;
        hint.position = new Vector3(1f, 2f);
        // (2, 3) misses every line. The tutorial finger has moved onto the hint, and only the
        // first finger is shown.
        string s = p.Do("tap 2 3\nscreen");
        Equal(hint.position, tut.fingers[0].transform.position);
        True(tut.fingerCanvases[0].enabled && !tut.fingers[1].activeSelf);
        Contains("LevelNoText: 1", s);
        Equal("Art/Chapter1", Find<LevelNoUI>().levelIcon.sprite.name);
        True(Find<FireManager>().numberOfFires == 1 && used.Count == 0);

        s = p.Do("tap 0 0\nwait 2.5\nscreen");
        Single(used);
        Contains("level_completed", s);
        Contains("Message: LEVEL COMPLETE!", s);
        // Level 1 adds 2 diamonds and saves lastLevel 2.
        Equal(2, DataManager.Data.numberOfDiamonds);
        Contains("\"lastLevel\":2", MenuTests.Saved);
        // The message is gone 3.5 s after the completing tap.
        DoesNotContain("LEVEL COMPLETE", p.Do("wait 1\nscreen"));
        Contains("LevelNoText: 2", p.Do("wait 4\nclick ContinueButton\nwait 2\nscreen"));
    }

    [Fact]
    public void RestartEscapeAndLastLevelOpenTheirScenes()
    {
        var p = Open(15);
        Clear();
        p.Do("wait 6");
        // Clearing level 15 leads to the level menu instead of a next level, with lastLevel 16.
        True(p.Scene == "LevelMenu" && DataManager.Data.lastLevel == 16);

        p = Open(2);
        var level = Level.Instance;
        p.Do("click RestartButton\nwait 2");
        // Restart destroys the Level and loads a new one for the same level number.
        True(level == null && Level.Instance != null && CustomSceneManager.CurrentLevel == 2);
        p.Do("key Escape\nwait 2");
        Equal("LevelMenu", p.Scene);
    }

    static ShapeTransformController Controller(ShapeTransformController.Type type, Transform shape, float x, float y)
    {
        // Type, target and position are set after Instantiate, so they are in place by the first
        // frame the controller runs.
        var c = Object.Instantiate(Resources.Load<GameObject>("ShapeTransformController")).GetComponent<ShapeTransformController>();
        c.transform.position = new Vector3(x, y);
        c.shapeTransform = shape;
        c.type = type;
        return c;
    }

    [Fact]
    public void ControllersMoveTurnScaleShapeUntilFirstFire()
    {
        var p = Open(3);
        // Sorting by height makes shapes[0] the lowest shape and shapes[1] the next one.
        var shapes = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).shapeList.Select(s => s.transform).OrderBy(t => t.position.y).ToArray();
        var move = Controller(ShapeTransformController.Type.Translate, shapes[1], -1.5f, 1.6f);
        var grow = Controller(ShapeTransformController.Type.Scale, shapes[0], 1.5f, -0.8f);
        var turn = Controller(ShapeTransformController.Type.Rotate, shapes[0], -1.5f, -0.8f);
        p.Do("wait 0.1\ndown -1.5 1.6\nmove -1 0.5\nwait 0.1");
        True((shapes[1].position - new Vector3(0.5f, 0.5f)).magnitude < 0.01f);
        p.Do("move -9 9\nwait 0.1\nup");
        // Dragging toward (-9, 9) leaves the shape at (-0.625, 3.125), not at the pointer.
        True((shapes[1].position - new Vector3(-0.625f, 3.125f)).magnitude < 0.01f);
        p.Do("down -1.5 -0.8\nwait 1\nup");
        // A 329 to 332 degree reading is about 30 degrees clockwise after a 1 s hold.
        InRange(shapes[0].eulerAngles.z, 328f, 332f);
        p.Do("down 1.5 -0.8\nwait 5\nup");
        InRange(shapes[0].localScale.x, 2.4f, 2.6f);
        // After 5 s the scale is near 2.5, and ScaleUp is false.
        False(grow.ScaleUp);

        p.Do("click TutorialHintButton\nclick TutorialUseHintButton\ntap -0.625 3.125");
        Equal(1, Find<FireManager>().numberOfFires);
        // Using the first fire removes all three controllers, which then compare equal to null.
        True(move == null && turn == null && grow == null);
    }

    [Fact]
    public void TransitionDiamondsAndButtons()
    {
        var p = Open(8);
        Clear();
        string s = p.Do("wait 9\nscreen");
        var t = Find<LevelTransition>();
        Equal("Art/Chapter1", t.chapterIconImage.sprite.name);
        // Level 8 is the last level of chapter 1, so the transition shows the chapter as complete.
        Contains("ChapterTitle: Spark\nChapterProgress: 8/8", s);
        Equal(6, DataManager.Data.numberOfDiamonds);
        Equal("6", t.diamondNumberText.text);
        // The flying diamonds end within 20 units of the diamond button's image.
        All(t.diamonds, d => True((d.position - t.diamondButtonDiamondImageTransform.position).magnitude < 20f));

        Contains("Share: I reached level 9", p.Do("click ShareButton"));
        // The second click 0.2 s after the first still counts, and the total goes from 6 to 12.
        p.Do("click RewardedButton\nwait 0.2\nclick RewardedButton\nwait 2");
        Equal(12, DataManager.Data.numberOfDiamonds);
        Contains("[button] BuyButton", p.Do("click ThemeButton\nwait 1\nscreen"));
        Contains("LevelNoText: 9", p.Do("click CloseButton\nwait 1\nclick ContinueButton\nwait 2\nscreen"));
    }
}
