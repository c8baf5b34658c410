/*
 * Rate-us popup. The button reports the tap, opens the store page for the configured app IDs and
 * closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class RateUsPopup : MonoBehaviour
{
	const string IosAppId = "YOUR_IOS_APP_ID";
	const string AndroidPackage = "YOUR_ANDROID_PACKAGE";

	/// <summary>
	/// PopupTracker flags this popup when this level is completed.
	/// </summary>
	public const int BeforeRateUsLevel = 15;

	public Button rateButton;

	void Awake()
	{
		rateButton.onClick.AddListener(OnRateButtonClicked);
	}

	void OnRateButtonClicked()
	{
		AnalyticsWrapper.SendRateUs("RateUsPopup");
		GoToAppPage();
		GetComponent<Popup>().Remove();
	}

	public static void GoToAppPage()
	{
		ShareAndRate.GoToAppPage(IosAppId, AndroidPackage);
	}

}
