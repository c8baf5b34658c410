/*
 * Popup offering the remove-ads purchase with its price. When the removal event fires while it is
 * enabled, it removes itself through its Popup component.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsPopup : MonoBehaviour
{
	public Button removeAdsButton;
	public Text priceText;

	private void Awake()
	{
		removeAdsButton.onClick.AddListener(OnRemoveAdsButtonClicked);
		priceText.text = IAPManager.Instance.GetProductPrice("remove_ads");
	}

	private void OnRemoveAdsButtonClicked()
	{
		// Skips the purchase request when ads are already removed.
		if (!DataManager.Data.adsRemoved)
		{
			IAPManager.Instance.BuyRemoveAds("RemoveAdsPopup");
		}
	}

	private void OnAdsRemoved()
	{
		GetComponent<Popup>().Remove(null);
	}

	private void OnEnable()
	{
		IAPManager.EventRemoveAds += OnAdsRemoved;
	}

	private void OnDisable()
	{
		IAPManager.EventRemoveAds -= OnAdsRemoved;
	}
}
