/*
 * Runs the buttons shown over a LevelTransition. For any type other than NewLevelComplete it
 * releases the transition at once and removes itself; otherwise it hides the banner, waits for the
 * intro animation, wiggles the rewarded button and then shows Continue. Every click handler does
 * nothing until the intro has finished. A rewarded ad's result goes into a three-state flag that
 * TrackRewarded polls to grant the reward.
 */
using System.Collections;
using System.Collections.Generic;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class LevelTransitionMenu : MonoBehaviour
{
    public Button continueButton;
    public Button shareButton;
    public Button themeMenuButton;
    public Button rewardedButton;
    public Image rewardedButtonImage;
    public GameObject themeMenuPrefab;
    public LevelTransition levelTransition;

    /// <summary>
    /// Stays NotChanged until the ad callback sets it to True or False.
    /// </summary>
    private DalTrilean rewardedCompleted = DalTrilean.NotChanged;

    private void Awake()
    {
        continueButton.onClick.AddListener(OnContinueButtonClicked);
        shareButton.onClick.AddListener(OnShareButtonClicked);
        themeMenuButton.onClick.AddListener(OnThemeMenuButtonClicked);

        // The rewarded handler is added only if an ad is ready when the menu wakes; otherwise the
        // button is hidden.
        if (AdsManager.Instance.IsRewardedReady())
        {
            rewardedButton.onClick.AddListener(OnRewardedButtonClicked);
        }
        else
        {
            rewardedButton.gameObject.SetActive(false);
        }
    }

    private IEnumerator Start()
    {
        // Continue stays hidden until the intro is done, plus 0.1 s of real time.
        continueButton.gameObject.SetActive(false);
        if (levelTransition.type != LevelTransition.Type.NewLevelComplete)
        {
            levelTransition.Continue();
            Destroy(gameObject);
        }
        else
        {
            AdsManager.Instance.HideBanner();
            while (!levelTransition.initAnimationCompleted) yield return null;

            StartCoroutine(RewardedButtonEffect());
            yield return new WaitForSecondsRealtime(0.1f);
            continueButton.gameObject.SetActive(true);
        }
    }

    private IEnumerator RewardedButtonEffect()
    {
        // The button rocks between -10 and 10 degrees each 0.2 s cycle for as long as the image's
        // own active flag stays set, then is set back upright.
        DalInterpolation rotationInter = new DalInterpolation(-10.0f, 10.0f, DalEasing.SmoothStart3Stop3);
        yield return DalCoroutines.PlayAnimationLoopRepeat(0.2f, (float nTime, int counter) =>
        {
            float angle = rotationInter.InterpolatePingPong(nTime, counter);
            rewardedButtonImage.rectTransform.rotation = Quaternion.Euler(0, 0, angle);
            return rewardedButtonImage.gameObject.activeSelf;
        });
        rewardedButtonImage.rectTransform.rotation = Quaternion.Euler(0, 0, 0);

    }

    void OnContinueButtonClicked()
    {
        if (!levelTransition.initAnimationCompleted)
        {
            return;
        }
        levelTransition.Continue();

        // Disabled Button components ignore further clicks once the transition has been released.
        continueButton.enabled = false;
        shareButton.enabled = false;
        themeMenuButton.enabled = false;
        rewardedButton.enabled = false;
    }

    void OnShareButtonClicked()
    {
        if (!levelTransition.initAnimationCompleted)
        {
            return;
        }
        // Localized share text with the current level number filled in, followed by a store link.
        string shareText = Localizer.GetText("SHARE", CustomSceneManager.CurrentLevel + "");
        shareText += " https://store.example/app";
        AnalyticsWrapper.SendShare();
        new NativeShare().SetTitle("Ignis").SetText(shareText).Share();

        Debug.Log("Share: " + shareText);
    }

    void OnThemeMenuButtonClicked()
    {
        if (!levelTransition.initAnimationCompleted)
        {
            return;
        }
        AnalyticsWrapper.SendThemeMenu("LevelTransitionMenu");
        Instantiate(themeMenuPrefab);
    }

    void OnRewardedButtonClicked()
    {
        if (!levelTransition.initAnimationCompleted)
        {
            return;
        }
        AnalyticsWrapper.SendRewardedStart();
        GameState.ResetInterCounter();
        AdsManager.Instance.ShowRewarded((bool completed) =>
        {
            // The button is hidden whatever the outcome, so the ad can't be started again from
            // this menu.
            rewardedButton.gameObject.SetActive(false);
            if (completed)
            {
                rewardedCompleted = DalTrilean.True;
                AnalyticsWrapper.SendRewardedEnd();
            }
            else
            {
                rewardedCompleted = DalTrilean.False;
            }
        });

        StartCoroutine(TrackRewarded());
    }

    IEnumerator TrackRewarded()
    {
        SoundManager.Instance.MuteBackground();
        // Background sound stays muted until the ad stops showing or the callback has set a
        // result; only a True result grants the reward.
        while (AdsManager.Instance.IsRewardedShowing() && (rewardedCompleted == DalTrilean.NotChanged))
        {
            yield return null;
        }
        SoundManager.Instance.UnmuteBackground();
        if (rewardedCompleted == DalTrilean.True)
        {
            levelTransition.GiveReward();
        }
    }
}
