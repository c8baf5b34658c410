/*
 * Button that starts the remove-ads purchase and shows its price. It hides itself once ads are
 * removed, either at Awake or when the removal event fires while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class RemoveAdsButton : MonoBehaviour
{
	public Text priceText;

	private void Awake()
	{
		// The click listener is attached only if ads were not already removed at Awake.
		if (!DataManager.Data.adsRemoved)
			GetComponent<Button>().onClick.AddListener(OnButtonClicked);

		priceText.text = IAPManager.Instance.GetProductPrice("remove_ads");

		UpdateState();
	}

	private void OnButtonClicked()
	{
		if (!DataManager.Data.adsRemoved)
		{
			Debug.Log("Buy Remove Ads");
			IAPManager.Instance.BuyRemoveAds("RemoveAdsButton");
		}
	}

	private void OnEnable()
	{
		IAPManager.EventRemoveAds += OnAdsRemoved;
	}

	private void OnDisable()
	{
		IAPManager.EventRemoveAds -= OnAdsRemoved;
	}

	private void OnAdsRemoved()
	{
		UpdateState();
	}

	private void UpdateState()
	{
		if (DataManager.Data.adsRemoved)
			gameObject.SetActive(false);
	}
}
