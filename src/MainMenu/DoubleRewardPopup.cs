/*
 * Offers a rewarded ad in a popup and raises Rewarded at most once, with whether the ad was
 * completed. Both the watch and close buttons disable the buttons, then call Report and then
 * Close. If the popup is destroyed any other way, OnDestroy reports false. The reported flag lets
 * the first outcome win, so the Report call in OnDestroy after Close adds no second event.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Popup))]
public class DoubleRewardPopup : MonoBehaviour
{
    public event System.Action<bool> Rewarded;

    public Button watchButton;
    public Button closeButton;

    private bool reported = false;

    private void Awake()
    {
        watchButton.onClick.AddListener(OnWatchButtonClicked);
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }

    private void OnWatchButtonClicked()
    {
        watchButton.enabled = false;
        closeButton.enabled = false;
        AnalyticsWrapper.SendRewardedStart();
        AdsManager.Instance.ShowRewarded((bool completed) =>
        {
            if (completed)
            {
                AnalyticsWrapper.SendRewardedEnd();
            }
            Report(completed);
            Close();
        });
    }

    private void OnCloseButtonClicked()
    {
        closeButton.enabled = false;
        watchButton.enabled = false;
        Report(false);
        Close();
    }

    private void Report(bool completed)
    {
        if (reported)
        {
            return;
        }
        reported = true;
        if (Rewarded != null)
        {
            Rewarded(completed);
        }
    }

    private void Close()
    {
        // If the ad callback arrives after this object was destroyed, Unity's overloaded
        // comparison makes this != null false, and Remove is skipped.
        if (this != null)
        {
            GetComponent<Popup>().Remove();
        }
    }

    private void OnDestroy()
    {
        Report(false);
    }
}
