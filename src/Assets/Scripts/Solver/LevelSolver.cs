/*
 * Tests levels automatically. On awake it plays the current level, or every level from the current
 * one up to 600 when testAll is set. Each test case reloads the level through a scene transition,
 * destroys popups, shows the hints and taps each active hint through the default shape group's
 * fire manager until a game-over or level-complete event arrives. Game overs are counted and
 * logged per level, and static flags tell other code when the solver is waiting or active.
 */
using UnityEngine;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, false, "")]
public class LevelSolver : UnitySingleton<LevelSolver>
{
    private class TestParameter
    {
        public float delay;
        public Vector2 offset;

        public TestParameter(float delay, Vector2 offset)
        {
            this.delay = delay;
            this.offset = offset;
        }

        public override string ToString()
        {
            return "Delay: " + delay + " Offset: " + offset;
        }
    }

    public static bool solverWait = false;
    public static bool solverActive = false;
    public static bool testAll = false;

    protected override void OnAwake()
    {
        if(testAll)
            StartCoroutine(TestAll());
        else
            StartCoroutine(TestLevel(CustomSceneManager.CurrentLevel));
    }

    static System.Collections.IEnumerator TestAll()
    {
        int i = CustomSceneManager.CurrentLevel;
        // Tests each level from the current one up to and including 600.
        while (i < 601)
        {
            yield return TestLevel(i);
            i++;
        }
    }

    static int numberOfFailedTest = 0;

    static System.Collections.IEnumerator TestLevel(int levelNo)
    {
        TestParameter[] testCases = new TestParameter[]
        {
            new TestParameter(0.0f, new Vector2(0.0f, 0.0f)),
        };
            
        // Reset for each level, so the warning counts only this level's failures.
        numberOfFailedTest = 0;
        for (int i = 0; i < testCases.Length; i++)
        {
            // solverWait stays set through the reload and popup cleanup and is cleared one frame
            // after the popups are destroyed.
            solverWait = true;
            yield return OpenLevel(levelNo);
            ClosePopups();
            yield return null;
            solverWait = false;

            yield return TestCase(levelNo, testCases[i]);
        }

        if(numberOfFailedTest > 0)
            Debug.LogWarning("Level: " + levelNo + " failed: " + testCases.Length + "/" + numberOfFailedTest);
    }

    static System.Collections.IEnumerator TestCase(int levelNo, TestParameter testParameter)
    {
        // Fires the hint-show event first. The hint array is then collected once and reused for
        // the whole run.
        DalEvent<Hint.EventShow>.Fire();

        Hint[] hints = FindObjectsOfType<Hint>();
        DalEvent<Level.EventGameOver>.WaitForEvent waitGameOver = new DalEvent<Level.EventGameOver>.WaitForEvent();
        DalEvent<Level.EventComplete>.WaitForEvent waitLevelComplete = new DalEvent<Level.EventComplete>.WaitForEvent();
        WaitForFixedUpdate waitFixed = new WaitForFixedUpdate();
        
        // Loops until either game over or level complete fires. When no tap is accepted in a pass,
        // it waits one fixed update before trying again.
        while(waitGameOver.keepWaiting && waitLevelComplete.keepWaiting)
        {
            bool touchSend = false;
            for(int i = 0; i < hints.Length; i++)
            {
                if(hints[i].Active)
                {
                    // The delay applies only before the first tap of a pass. With delay 0, as in
                    // the only test case, taps go out at once.
                    if (!touchSend && testParameter.delay > 0)
                    {
                        yield return WaitFixed(testParameter.delay);
                    }

                    touchSend = SendTouchSignal(hints[i], testParameter.offset);
                }
            }

            if(!touchSend)
            {
                yield return waitFixed;
            }
        }

        hints = null;

        if (!waitGameOver.keepWaiting)
        {
            Debug.LogError("Level: " + levelNo + " failed at test: " + testParameter.ToString());
            numberOfFailedTest++;
        }
        else if (!waitLevelComplete.keepWaiting)
        {
            Debug.Log("Level: " + levelNo + " Passed " + testParameter.ToString());
        }
    }

    static System.Collections.IEnumerator WaitFixed(float time)
    {
        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float timer = 0;
        // Counts fixed steps, not real time. Example: with a 0.02 fixed step and a 0.05 delay, it
        // waits three steps.
        while(timer < time)
        {
            timer += Time.fixedDeltaTime;
            yield return wait;
        }
    }

    public static bool SendTouchSignal(Hint hint, Vector2 offset)
    {
        if(hint == null)
        {
            Debug.Log("Hint null");
            return false;
        }
        // Taps the hint's world position plus the offset, converted to screen coordinates the way
        // a real touch would arrive.
        Vector3 tapPosition = hint.transform.position + new Vector3(offset.x, offset.y, 0);
        Vector2 mousePos = Camera.main.WorldToScreenPoint(tapPosition);

        // A false result means the tap was rejected; it is logged and returned, so TestCase waits
        // a fixed update.
        bool feedback = ShapeGroup.GetShapeGroup(ShapeGroup.Id.Default, false).FireManager.HandleTouch(mousePos);

        if(!feedback)
        {
            Debug.LogError("Hint timing is too early");
        }

        return feedback;
    }

    public static void ClosePopups()
    {
        var popup = GameObject.FindObjectsOfType<Popup>();
        for(int i = 0; i < popup.Length; i++)
        {
            GameObject.Destroy(popup[i].gameObject);
            Debug.Log("Popup: " + popup[i].name);
        }
    }

    private void OnEnable()
    {
        solverActive = true;
    }

    private void OnDisable()
    {
        solverActive = false;
    }

    static System.Collections.IEnumerator OpenLevel(int levelNo)
    {
        CustomSceneManager.DoTransition(GetTransition(levelNo));
        // Waits until the scene manager clears its transition flag, then one more frame.
        while (CustomSceneManager.TransitionFlag)
        {
            yield return null;
        }

        yield return null;
    }

    private static TransitionInfo GetTransition(int levelNo)
    {
        TransitionInfo transition = new TransitionInfo(
            TransitionInfo.Direction.LeftToRight,
            "Game",
            "Game",
            levelNo
        );

        return transition;
    }
}
