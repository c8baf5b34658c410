/*
 * Wires the rate, themes and remove-ads buttons. The remove-ads button is hidden once ads are
 * removed, either at load or when IAPManager.EventRemoveAds fires after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class MainMenuButtons : MonoBehaviour
{
    public Button rateUsButton;
    public Button removeAdsButton;
    public Button themesButton;

    public GameObject themeMenuPrefab;

    private void Awake()
    {
        rateUsButton.onClick.AddListener(()=>
        {
            AnalyticsWrapper.SendRateUs("MainMenuButtons");
            RateUsPopup.GoToAppPage();
        });
        themesButton.onClick.AddListener(() =>
        {
            AnalyticsWrapper.SendThemeMenu("MainMenuButtons");
            Instantiate(themeMenuPrefab);
        });
        if (!DataManager.Data.adsRemoved)
        {
            removeAdsButton.onClick.AddListener(() =>
            {
                UnitySingleton<IAPManager>.Instance.BuyRemoveAds("MainMenuButtons");
                // Removing before adding keeps a single subscription, however often the button is
                // pressed.
                IAPManager.EventRemoveAds -= HideRemoveAdsButton;
                IAPManager.EventRemoveAds += HideRemoveAdsButton;
            });
        }
        else
        {
            removeAdsButton.gameObject.SetActive(false);
        }
    }

    private void HideRemoveAdsButton()
    {
        removeAdsButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The event is static, so without this it would keep calling into this object after it is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        IAPManager.EventRemoveAds -= HideRemoveAdsButton;
    }
}
