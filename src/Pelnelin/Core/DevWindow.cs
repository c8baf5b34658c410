using System.Collections;
using UnityEngine;

namespace Pelnelin
{
    // Developer shortcuts on the main menu (development builds only).
    public static class DevWindow
    {
        private const KeyCode SolverKey = KeyCode.S;

        // Started by the main menu; ends with it. S opens the player's level (after the last level, the last one) and
        // runs a new LevelSolver on it.
        public static IEnumerator CheckDevMode()
        {
            if (!Debug.isDebugBuild)
            {
                yield break;
            }

            while (!Input.GetKeyDown(SolverKey))
            {
                yield return null;
            }

            // The main menu goes away with the transition, so the rest runs on the hidden runner.
            int levelNo = Mathf.Min(DataManager.Data.lastLevel, CustomSceneManager.LevelList.NumberOfLevels);
            DalCoroutines.Runner.StartCoroutine(OpenLevelAndSolve(levelNo));
        }

        private static IEnumerator OpenLevelAndSolve(int levelNo)
        {
            Debug.Log("DevWindow: solving level " + levelNo);
            // An earlier solver survives the scene loads and would not start again: a new one takes its place.
            if (LevelSolver.solverActive)
            {
                Object.Destroy(LevelSolver.Instance.gameObject);
            }
            CustomSceneManager.DoTransition(new TransitionInfo(TransitionInfo.Direction.LeftToRight,
                                                               CustomSceneManager.CurrentScene,
                                                               CustomSceneManager.GameScene,
                                                               levelNo));
            while (CustomSceneManager.TransitionFlag)
            {
                yield return null;
            }
            LevelSolver.TouchInstance();
        }
    }
}
