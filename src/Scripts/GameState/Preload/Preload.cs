/*
 * Startup scene. Awake loads saved data and sets up the test group. Start keeps the screen awake,
 * waits for policy consent and initializes the analytics, purchase and ad services. It then fills
 * in the diamond count if needed and moves to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;

public class Preload : MonoBehaviour
{
	public GameObject policyPopupPrefab;

	IEnumerator Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// If consent was already given this is a fixed 1.5 second wait. Otherwise it checks each
		// frame for the flag the policy popup sets, then waits 0.25 seconds.
		yield return WaitPolicy();

		Setup(); 

		var transition = new TransitionInfo(TransitionInfo.Direction.LeftToRight, CustomSceneManager.CurrentScene, "MainMenu");
		CustomSceneManager.DoTransition(transition);
	}

	void Awake()
	{
		Pelnelin.DalDay.Init();

		DataManager.Load();
		SetupABTest();
	}

	void Setup()
	{
		AppsFlyerWrapper.Setup();
		FacebookManager.TouchInstance();
		GameAnalytics.Initialize();
		AnalyticsWrapper.SendABTestGroupEvent();
		IAPManager.Instance.InitializePurchasing();
		AdsManager.TouchInstance();

		UpdateDiamonds();
	}

	void SetupABTest()
	{
		// Data saved before version 4 counts as an existing install. newInstall is then cleared
		// and saved, so only the very first launch is treated as new.
		if (DataManager.Data.dataVersion < 4)
		{
			DataManager.Data.newInstall = false;
		}

		ABTest.SetupTest(DataManager.Data.newInstall);

		DataManager.Data.newInstall = false;
		DataManager.Save();
	}

	IEnumerator WaitPolicy()
	{
		if (!DataManager.Data.policyAccepted)
		{
			ShowPolicy();
			while (!DataManager.Data.policyAccepted)
			{
				yield return null;
			}
			yield return new WaitForSeconds(.25f);
		}
		else
		{
			yield return new WaitForSeconds(1.5f);
		}
	}

	void ShowPolicy()
	{
		Instantiate(policyPopupPrefab);
	}

	void UpdateDiamonds()
	{
		// -1 marks a count that has never been computed. For example, last level 10 in chapter
		// index 1 gives (10 - 1) * 2 + 1 * 4 = 22.
		if (DataManager.Data.numberOfDiamonds == -1)
		{
			int nDiamonds = (DataManager.Data.lastLevel - 1) * 2;
			nDiamonds += CustomSceneManager.ChapterList.GetChapterWithLevelNo(DataManager.Data.lastLevel).chapterIdx * 4;

			DataManager.Data.numberOfDiamonds = nDiamonds;
			DataManager.Save();
		}
	}

}
