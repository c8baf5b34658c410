/*
 * Singleton loaded from resources that runs scene transitions as coroutines and exposes the
 * chapter and level lists. DoTransition records the info, fires the out event, then loads the
 * target scene and fires the in event. ContinueTransition runs only the in phase. TransitionFlag
 * stays true while either coroutine is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Pelnelin;

[UnitySingletonAttribute(type=UnitySingletonAttribute.Type.LoadedFromResources, name="CustomSceneManager")]
public class CustomSceneManager : UnitySingleton<CustomSceneManager>
{
	public const string MainMenuScene = "MainMenu";
	public const string LevelMenuScene = "LevelMenu";
	public const string ThemePreviewMenuScene = "ThemePreviewMenu";
	public const string GameScene = "Game";

	public const int UnassignedLevelNo = -1;

	[SerializeField] GameObject levelNoTransitionPrefab;
	public static TransitionInfo LastTransitionInfo { get; private set; }
	public static bool TransitionFlag => Instance.transitionFlag;
	public static ChapterList ChapterList { get => Instance.chapterList; set => Instance.chapterList = value; }
	public static LevelList LevelList { get => Instance.levelList; set => Instance.levelList = value; }
	/// <summary>
	/// Gives the level of the last transition started with DoTransition, or -1 when none has run.
	/// ContinueTransition does not update it.
	/// </summary>
	public static int CurrentLevel { get { return LastTransitionInfo!=null ? LastTransitionInfo.levelNo : UnassignedLevelNo; } }
	public static bool IsGameScene { get { return CurrentScene == GameScene; } }
	public static string CurrentScene { get { return SceneManager.GetActiveScene().name; } }

	[SerializeField] ChapterList chapterList;
	[SerializeField] LevelList levelList;

	bool transitionFlag = false;

	public class TransitionOutEvent : DalEvent<TransitionOutEvent, TransitionInfo> { }
	public class TransitionInEvent : DalEvent<TransitionInEvent, TransitionInfo> { }

	public static void DoTransition(TransitionInfo transitionInfo)
	{
		LastTransitionInfo = transitionInfo;
		Instance.StartCoroutine(Instance.CDOTransition(transitionInfo));
	}

	public static void ContinueTransition(TransitionInfo transitionInfo)
	{
		Instance.StartCoroutine(Instance.CContinueTransition(transitionInfo));
	}

	private IEnumerator CDOTransition(TransitionInfo transitionInfo)
	{
		transitionFlag = true;
		yield return TransitionOut(transitionInfo);
		// If cancelTransition is true once the out phase finishes, no scene is loaded and the flag
		// is simply cleared.
		if (!transitionInfo.cancelTransition)
		{
			yield return TransitionIn(transitionInfo);
		}
		transitionFlag = false;
	}

	private IEnumerator CContinueTransition(TransitionInfo transitionInfo)
	{
		transitionFlag = true;
		yield return TransitionIn(transitionInfo);
		transitionFlag = false;
	}

	private IEnumerator TransitionOut(TransitionInfo transitionInfo)
	{
		SoundManager.Instance.PlayTransitionOut();
		// Yielding FireAndWait keeps this coroutine, and so the scene load after it, waiting until
		// it completes.
		yield return DalEvent<TransitionOutEvent, TransitionInfo>.FireAndWait(transitionInfo, false);
	}

	private IEnumerator TransitionIn(TransitionInfo transitionInfo)
	{
		AsyncOperation ao = SceneManager.LoadSceneAsync(transitionInfo.toSceneName);
		// Resumes once the scene load completes, so the in sound and the in event come after the
		// new scene is active. The in sound is skipped for the level menu.
		yield return ao;
		if (transitionInfo.toSceneName != LevelMenuScene)
			SoundManager.Instance.PlayTransitionIn();
		yield return DalEvent<TransitionInEvent, TransitionInfo>.FireAndWait(transitionInfo, false);
	}

	public void ShowLevelNoTransition(LevelTransition.Type type, int levelNo)
	{
		// Creates a fresh copy of the prefab on each call and hands it the transition type and
		// level number.
		var levelNoTransition = Instantiate<GameObject>(levelNoTransitionPrefab);
		levelNoTransition.GetComponent<LevelTransition>().Setup(type, levelNo);
	}
}
