/*
 * Solves levels over and over by touching every active hint until the active scene changes, then
 * waits and starts again. The object persists across scene loads, and a scene-change handler sets
 * the flag that ends each solve pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Pelnelin;

public class RecordingSolver : MonoBehaviour
{
	private bool sceneChanged = false;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		SceneManager.activeSceneChanged += (a, b) =>
		{
			sceneChanged = true;
		};
		// Marks ads as removed in the shared saved data for the whole run.
		DataManager.Data.adsRemoved = true;
	}

	private IEnumerator Start()
	{
		while (this != null && enabled)
		{
			Debug.Log("Record");

			LevelSolver.ClosePopups();
			yield return null;
			yield return new WaitForSeconds(0.25f);
			yield return Solve();
			LevelSolver.ClosePopups();
			yield return new WaitForSeconds(0.75f);
			yield return new WaitForSeconds(1.5f);
			yield return null;
			sceneChanged = false;
		}
	}

	private IEnumerator Solve()
	{
		DalEvent<Hint.EventShow>.Fire();
		Hint[] hints = FindObjectsOfType<Hint>();
		WaitForFixedUpdate waitFixed = new WaitForFixedUpdate();
		// Hints are looked up once per pass. The loop yields a fixed update only when no hint was
		// active.
		while (!sceneChanged)
		{
			bool touchSend = false;

			for (int i = 0; i < hints.Length; i++)
			{
				if (hints[i].Active)
				{
					touchSend = true;
					LevelSolver.SendTouchSignal(hints[i], Vector2.zero);
				}
			}

			if (!touchSend)
			{
				yield return waitFixed;
			}
		}
	}
}
