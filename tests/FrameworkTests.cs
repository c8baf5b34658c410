/*
 * Exercises the framework pieces the game is built on. DalEvent ordering and waits come first,
 * then FireAndWait held open by a coroutine handler. Next come the singletons that are kept or
 * replaced across a theme change and a scene load, and finally the interpolation and DalMath
 * helpers. Each test begins with a new Play, which resets the host and loads the Preload scene.
 * Host.Run then advances simulated time.
 */
using System.Collections;
using Pelnelin;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FrameworkTests
{
    class Ev : DalEvent<Ev, int> { }

    /// <summary>
    /// Instantiated prefabs carry Unity's "(Clone)" suffix, so this is true only while a spawned
    /// level-complete message exists.
    /// </summary>
    static bool Shown => GameObject.Find("LevelCompleteMessage(Clone)") != null;

    [Fact]
    public void EventPriorityAndFireAndWaitOnCoroutineHandlers()
    {
        new Play();
        string got = "";
        System.Action<int> a = i => got += "a" + i, b = i => got += "b" + i, c = i => got += "c" + i;
        Ev.Register(a);
        // b has priority 5 and a and c use the default, so b runs first on each Fire. Among equal
        // priorities the order of registration holds, which gives "b1a1c1".
        Ev.Register(b, 5);
        Ev.Register(c);
        var wait = new Ev.WaitForEvent();
        // The wait holds until the next Fire and ends after it, without needing a frame to pass.
        Assert.True(wait.keepWaiting);
        Ev.Fire(1);
        Ev.Unregister(b);
        Ev.Fire(2);
        Assert.Equal("b1a1c1a2c2", got);
        Assert.False(wait.keepWaiting);

        // LevelCompleteMessage shows its message from 0.5 s to 1.5 s; Level waits for it.
        var m = new GameObject("M").AddComponent<LevelCompleteMessage>();
        m.messagePrefab = Resources.Load<GameObject>("LevelCompleteMessage");
        bool done = false;
        IEnumerator Run()
        {
            done = false;
            // FireAndWait keeps the coroutine here until every waiting handler has finished, not
            // only until the event is raised.
            yield return Level.EventComplete.FireAndWait(false);
            done = true;
        }
        CustomSceneManager.Instance.StartCoroutine(Run());
        // At 1 s the message is in its 0.5 to 1.5 s window, so it shows while the coroutine still
        // waits.
        Host.Run(1f);
        Assert.True(Shown && !done);
        Host.Run(0.6f);
        Assert.True(done && !Shown);
        // A plain Fire shows the message too, but nothing waits on it. The extra 1 s lets it end
        // before the next round.
        Level.EventComplete.Fire();
        Host.Run(0.6f);
        Assert.True(Shown);
        Host.Run(1f);
        CustomSceneManager.Instance.StartCoroutine(Run());
        Host.Run(0.2f);
        // Destroying the handler's object 0.2 s in must release the waiter. By 0.6 s, before the
        // message would have closed, done is already true.
        Object.Destroy(m.gameObject);
        Host.Run(0.4f);
        Assert.True(done && !Shown);
    }

    [Fact]
    public void SingletonFormsAndWhichSurviveSceneLoad()
    {
        var p = new Play().ToMainMenu();
        var pool = LevelButtonPool.Instance;
        // The pool holds one child per level in the level list.
        Assert.Equal(CustomSceneManager.LevelList.NumberOfLevels, pool.transform.childCount);
        var iap = IAPManager.Instance;
        var mpc = MovementsPeriodController.Instance;
        var pc = ParticleController.Instance;
        Assert.Same(Object.FindObjectOfType<ParticleController>(), pc);
        // The main menu has no Level, so the accessor gives null and logs the reason instead of
        // throwing.
        Assert.True(Level.Instance == null && p.Log.ToString().Contains("no Level in the scene"));
        GameThemeManager.Theme = GameThemeManager.Instance.themeList.GetTheme(1);
        // Changing the theme replaces the ParticleController. The old reference compares equal to
        // null because Unity treats a destroyed object that way.
        Assert.True(pc == null && ParticleController.Instance != null);
        Object.Instantiate(Resources.Load<GameObject>("LevelButtonPool"));
        // A second pool instance leaves the existing singleton in place.
        Assert.Same(pool, LevelButtonPool.Instance);
        p.Do("tap 0 -0.5\nwait 4");
        Assert.Equal("Game", p.Scene);
        // The pool and IAPManager survive the load into Game, while MovementsPeriodController is
        // replaced by the new scene's own one.
        Assert.True(pool == LevelButtonPool.Instance && iap == IAPManager.Instance);
        Assert.True(mpc == null && MovementsPeriodController.Instance != null);
        Assert.True(Level.Instance == Object.FindObjectOfType<Level>() &&
                    ParticleController.Instance == Object.FindObjectOfType<ParticleController>());
    }

    [Fact]
    public void InterpolationPingPongReverseAndDalMath()
    {
        var r = new DalInterpolation(-10f, 10f, DalEasing.SmoothStart3Stop3);
        var v = new DalInterpolationV2(Vector2.zero, new Vector2(0f, 4f), t => t);
        // With a pass count of 0 the range runs from -10 to 10, and with 1 it runs back from 10 to
        // -10. For the linear 0 to 4 case, 1.25 is past the end and folds back to 0.75, giving 3,
        // which matches Reverse(0.25).
        Assert.Equal(new[] { -10f, 10f, 10f, -10f, 1f, 3f, 3f }, new[] { r.InterpolatePingPong(0f, 0),
            r.InterpolatePingPong(1f, 0), r.InterpolatePingPong(0f, 1), r.InterpolatePingPong(1f, 1),
            v.InterpolatePingPong(0.25f).y, v.InterpolatePingPong(1.25f).y, v.InterpolateReverse(0.25f).y });
        // Reverse at t matches forward at 1 - t, here 0.7 and 0.3, to four decimals.
        Assert.Equal(r.Interpolate(0.3f), r.InterpolateReverse(0.7f), 4);

        Vector2 a = new Vector2(-2f, 0f), b = -a;
        // (1, 5) projects onto the x axis at (1, 0). b * 5 lies past b and clamps to b. A
        // zero-length segment from a to a yields a.
        Assert.Equal(new[] { Vector2.right, b, a }, new[] { DalMath.GetClosestPointOnLineSegment(new Vector2(1f, 5f), a, b),
            DalMath.GetClosestPointOnLineSegment(b * 5f, a, b), DalMath.GetClosestPointOnLineSegment(b, a, a) });
        // The rotate hint (turning clockwise) asks how far a direction lies clockwise of another.
        Assert.Equal(new[] { 90f, 270f }, new[] { DalMath.ClockwiseAngle(Vector2.right, Vector2.up), DalMath.ClockwiseAngle(Vector2.left, Vector2.up) });
        // Zero counts as the same sign as a positive number.
        Assert.True(DalMath.AreSignsSame(0f, 1f) && !DalMath.AreSignsSame(-1f, 1f));
    }
}
