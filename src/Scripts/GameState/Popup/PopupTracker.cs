/*
 * Decides during one scene which promotional popup to show in the next. The counter and flags are
 * static, so they survive scene loads. The tracker in the following scene consumes the flags in
 * Awake and shows each popup once no transition is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pelnelin;

public class PopupTracker: MonoBehaviour
{
	const int RemoveAdsPopupInterval = 8;

	public GameObject removeAdsPopupPrefab;
	public GameObject rateUsPopupPrefab;

	/// <summary>
	/// Starts one below the interval, so the first interstitial already sets the remove-ads flag;
	/// after that, every eighth one does.
	/// </summary>
	static int interCounter = RemoveAdsPopupInterval - 1;

	static bool showRemoveAds;
	static bool showRateUs;

	void Awake()
	{
		if (showRemoveAds)
		{
			showRemoveAds = false;
			StartCoroutine(ShowPopup(removeAdsPopupPrefab));
		}

		if (showRateUs)
		{
			showRateUs = false;
			StartCoroutine(ShowPopup(rateUsPopupPrefab));
		}
	}

	IEnumerator ShowPopup(GameObject popupPrefab)
	{
		while (CustomSceneManager.TransitionFlag)
		{
			yield return null;
		}

		Instantiate(popupPrefab);
	}

	void OnEnable()
	{
		Level.EventShowInterAd.Register(OnShowInter);
		Level.EventComplete.Register(OnLevelComplete);
	}

	void OnDisable()
	{
		Level.EventShowInterAd.Unregister(OnShowInter);
		Level.EventComplete.Unregister(OnLevelComplete);
	}

	void OnShowInter()
	{
		// Nothing is counted once ads have been removed.
		if (DataManager.Data.adsRemoved)
		{
			return;
		}

		interCounter++;
		if (interCounter >= RemoveAdsPopupInterval)
		{
			interCounter = 0;
			showRemoveAds = true;
		}
	}

	void OnLevelComplete()
	{
		int levelNo = CustomSceneManager.CurrentLevel;
		// Only completing exactly this level sets the rate-us flag.
		if (levelNo == RateUsPopup.BeforeRateUsLevel)
		{
			showRateUs = true;
		}
	}

}
