/*
 * Tests the burning rules on shapes built in code and the pure level data helpers. Make creates a
 * shape from node coordinates and edge index pairs, and Light starts fire on the default group's
 * closest line. Together these check splitting at lit points and joints, explosion reach, and
 * relighting a removed line. Game over, the movement-period LCM, level codes and chapter lookup
 * follow.
 */
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class RulesTests
{
    // Nodes: coordinate pairs in p; edges: index pairs in e.
    static ShapeBehaviour Make(float x, float y, float[] p, params int[] e)
    {
        var s = new Shape();
        for (int i = 0; i < p.Length; i += 2)
        {
            s.AddNode(new Vector2(p[i], p[i + 1]));
        }
        for (int i = 0; i < e.Length; i += 2)
        {
            // Edge indices refer to nodes in the order added. In the T test, 0-1, 1-2 and 1-3 meet
            // at node 1.
            s.AddEdge(s.nodes[e[i]], s.nodes[e[i + 1]]);
        }
        return ShapeGeneration.CreateShapeObject(new Vector2(x, y), s).GetComponent<ShapeBehaviour>();
    }

    /// <summary>
    /// Lighting the closest line means a point near a line lights that line even when the point is
    /// not on it.
    /// </summary>
    static void Light(float x, float y) => ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).GetClosestLine(new Vector2(x, y)).StartFire();

    [Fact]
    public void FireRunsAlongLinesSplitsAtJointsFreesBurntPoints()
    {
        var p = PlayTests.Open(1);
        var t = Make(0f, -2.5f, new[] { -1f, 0f, 0f, 0f, 1f, 0f, 0f, -1f }, 0, 1, 1, 2, 1, 3);
        Light(-0.9f, -2.5f);
        // Lighting at x -0.9 splits the lit line in two with a burning end on each side. That
        // gives 3 + 1 = 4 lines and 4 + 2 = 6 points.
        True(t.NumberOfBurningPoints == 2 && t.NumberOfPoints == 6 && t.path.lines.Count == 4);
        p.Do("wait 0.1");
        // The 0.1-long piece toward (-1, 0) burns out and explodes, leaving 3 lines and 4 points.
        True(t.NumberOfBurningPoints == 1 && t.NumberOfPoints == 4 && t.path.lines.Count == 3 && Explotion.NumberOfExplotion == 1);
        p.Do("wait 0.4");
        // When the fire reaches the joint it splits into the two remaining branches.
        True(t.NumberOfBurningPoints == 2 && t.path.lines.Count == 2);
        p.Do("wait 0.2");
        // Once every line is burnt the shape object is destroyed, after 3 explosions in all.
        True(t == null && Explotion.NumberOfExplotion == 3);
    }

    [Fact]
    public void ExplosionLightsOnlyLinesInReach()
    {
        var p = PlayTests.Open(1);
        Make(0f, -3f, new[] { -0.5f, 0f, 0.5f, 0f }, 0, 1);
        var near = Make(-1.58f, -3f, new[] { 0f, -0.5f, 0f, 0.5f }, 0, 1);
        var far = Make(1.7f, -3f, new[] { 0f, -0.5f, 0f, 0.5f }, 0, 1);
        Light(0f, -3f);
        p.Do("wait 2.5");
        True(near == null && far.NumberOfBurningPoints == 0 && far.NumberOfPoints == 2);
    }

    [Fact]
    public void FireOnARemovedLineStartsOnTheClosestShapeOfTheGroup()
    {
        var p = PlayTests.Open(1);
        var a = Make(0f, -3f, new[] { -1f, 0f, 1f, 0f }, 0, 1);
        var b = Make(0.05f, -3f, new[] { 0f, -0.5f, 0f, 0.5f }, 0, 1);
        var point = a.GetClosestLine(new Vector2(0f, -3f));
        point.StartFire();
        p.Do("wait 0.1");
        // The lit line is gone by now, but the call still starts a fire on the closest shape of
        // the group, here b.
        NotNull(point.StartFire());
        True(a.NumberOfBurningPoints == 2 && b.NumberOfBurningPoints == 2);
    }

    [Fact]
    public void TapsSkipNonFlammableShapesExplosionsDoNot()
    {
        var p = PlayTests.Open(4);
        // The tap at (0, 1.4) falls on a non-flammable shape and uses no fire.
        p.Do("tap 0 1.4");
        Equal(1, PlayTests.Find<FireManager>().numberOfFires);
        Contains("level_completed", p.Do("tap 0 -0.2\nwait 3"));
    }

    [Fact]
    public void GameOverOutOfFiresOrOnlyNonFlammableLeft()
    {
        var p = PlayTests.Open(3);
        var level = Level.Instance;
        // The tutorial is dismissed first so the taps reach the level. Both fires are then used.
        p.Do("click TutorialHintButton\nclick TutorialUseHintButton\ntap 0 1.6\ntap 0.5 2.1\nwait 1.25");
        // 1.25 s after running out, no transition has started yet.
        False(CustomSceneManager.TransitionFlag);
        p.Do("wait 2");
        True(level == null);
        level = Level.Instance;
        p.Do("tap 0 1.6\nwait 3");
        // One tap with fires left does not end the game within 3 s.
        True(level != null);

        p = PlayTests.Open(4);
        level = Level.Instance;
        ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default).shapeList.Find(s => s.nonFlammable).transform.position = new Vector3(0f, -2.5f);
        PlayTests.Find<FireManager>().numberOfFires = 2;
        p.Do("tap 0 -0.2\nwait 3");
        // With only the non-flammable shape left, the same level 4 is reloaded.
        True(level == null && CustomSceneManager.CurrentLevel == 4);
    }

    [Fact]
    public void CommonPeriodLevelCodeAndChapters()
    {
        System.Func<int, int, int> lcm = MovementsPeriodController.CalculateLCM;
        True(lcm(4, 6) == 12 && lcm(2, 4) == 4 && lcm(3, 7) == 21);

        var d = new LevelData { numberOfFires = 2, shapes = new[] { Shape(false, false, MovementData.MovementType.None) } };
        Equal("fire_2", d.GetLevelCode());
        d.shapes = new[] { Shape(true, false, MovementData.MovementType.Scale), Shape(false, true, MovementData.MovementType.PingPong) };
        // The code lists nf, gf, mp and ms in this order, even though the Scale shape comes before
        // the PingPong one.
        Equal("fire_2_nf_gf_mp_ms", d.GetLevelCode());

        var list = ScriptableObject.CreateInstance<ChapterList>();
        list.chapters = new[] { new ChapterList.Chapter { firstLevel = 1, lastLevel = 8 }, new ChapterList.Chapter { firstLevel = 9, lastLevel = 15 } };
        // Level 99 is past every chapter and falls to the last chapter, index 1.
        True(list.GetChapterWithLevelNo(8).lastLevel == 8 && list.GetChapterWithLevelNo(99).chapterIdx == 1);
        var c = list.GetChapterWithLevelNo(9);
        True(c.chapterIdx == 1 && c.NumberOfLevels == 7 && c.IsChapterComplete(15) && !c.IsChapterComplete(14));
        // Chapter 2 covers levels 9 to 15, which is 7 levels. Last level 12 counts 9, 10 and 11,
        // giving 3. Level 3 gives 0, and 40 is capped at 7.
        True(c.GetNumberOfCompletedLevels(3) == 0 && c.GetNumberOfCompletedLevels(12) == 3 && c.GetNumberOfCompletedLevels(40) == 7);
    }

    static ShapeData Shape(bool nf, bool gf, MovementData.MovementType m) =>
        new ShapeData { nonFlammable = nf, generatorFlame = gf, movementData = new MovementData { movementType = m } };
}
