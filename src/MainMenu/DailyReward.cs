/*
 * Runs the main menu's seven-day diamond reward. DataManager.Data.dailyRewardCounter selects the
 * day slot, gift shape and diamond amount, and dailyRewardLastDay records the last claim. Clicking
 * the button enters reward mode: the current gift shape appears, the menu slides away and
 * RewardModeEvent fires. A fire started while in reward mode claims the day. It advances and saves
 * the counter, then GiveReward fills the slot as the shape burns, flies diamonds to the diamond
 * button, offers an ad to double them, and brings in the next shape. Clicking again or pressing
 * Escape leaves reward mode, and ShowRewardMenu then plays its animation back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

using Random = UnityEngine.Random;

public class DailyReward : MonoBehaviour
{
    public GameObject doubleRewardPopupPrefab;
    public GameObject diamondImagePrefab;
    public Transform[] giftShapeTransforms;
    public Button dailyRewardButton;
    public Image dailyRewardButtonImage;
    public RectTransform titleRectTransform;
    public RectTransform buttonRectTransform;
    public Transform playShapeTransform;
    public RectTransform diamondButtonDiamondImageTransform;
    public Text dailyRewardText;

    [Header("Days")]
    public RectTransform dayContainer;
    public Image[] dayImages;
    public Image[] dayFilledImages;
    public Text[] dayTexts;
    public Text[] numberOfDiamondTexts;
    public Image[] dayDiamondImages;
    public Image backArrowImage;
    public Button backArrowButton;

    /// <summary>
    /// One amount per day slot, indexed by the counter; Awake reads it for every entry of
    /// dayImages, so the slot arrays can hold at most seven entries.
    /// </summary>
    int[] DimondNumbers = new int[] {10, 20, 50, 90, 120, 200, 500 };
    /// <summary>
    /// Toggled only by OnDailyRewardButtonClicked. The wobble in Start, the wait in ShowRewardMenu,
    /// Update and OnFireStarted all read it.
    /// </summary>
    bool rewardMode = false;

    /// <summary>
    /// Wobbles the button between -10 and 10 degrees while a reward is unclaimed today. The inner
    /// loop ends only once reward mode is entered; after a claim IsNewDay is false, so the outer
    /// loop stops.
    /// </summary>
    IEnumerator Start()
    {
        DalInterpolation rotationInter = new DalInterpolation(-10f, 10f, DalEasing.SmoothStart3Stop3);
        while (this != null && enabled && IsNewDay())
        {
            while (!rewardMode)
            {
                yield return DalCoroutines.PlayAnimationLoopRepeat(0.2f, (nTime, counter) =>
                {
                    float rotZ = rotationInter.InterpolatePingPong(nTime, counter);
                    dailyRewardButtonImage.rectTransform.rotation = Quaternion.Euler(0f, 0f, rotZ);
                    // Returns false once the day is claimed or reward mode is on.
                    return IsNewDay() && !rewardMode;
                });
            }
            // Resets the tilt so the button is not left at an angle.
            dailyRewardButtonImage.rectTransform.rotation = Quaternion.Euler(0f, 0f, 0f);
            yield return null;
        }
    }

    private void Awake()
    {
        for (int i = 0; i < dayImages.Length; i++)
        {
            // Slots before the counter are already claimed: with a counter of 3, slots 0 to 2 are
            // shown filled and their day labels hidden.
            if(i < DataManager.Data.dailyRewardCounter)
            {
                dayFilledImages[i].fillAmount = 1;
                dayTexts[i].enabled = false;
            }
            else
            {
                dayFilledImages[i].fillAmount = 0;
                dayTexts[i].enabled = true;
            }
            numberOfDiamondTexts[i].text = DimondNumbers[i] + string.Empty;
        }
        // The counts stay hidden until ShowRewardMenu opens the panel.
        ShowDailyDiamondNumbers(false);
        dailyRewardButton.onClick.AddListener(OnDailyRewardButtonClicked);
        // The back arrow shares the handler, so it leaves reward mode the same way.
        backArrowButton.onClick.AddListener(OnDailyRewardButtonClicked);
        dailyRewardButtonImage.color = GameThemeManager.Theme.mainMenuButtonColor;
        // The text is chosen now but shown only while the reward panel is open.
        dailyRewardText.gameObject.SetActive(false);

        if (IsNewDay())
        {
            dailyRewardText.text = Localizer.GetText("DAILY_REWARD");
        }
        else
        {
            dailyRewardText.text = Localizer.GetText("SEE_YOU_TOMORROW");
        }
    }

    private void ShowDailyDiamondNumbers(bool show)
    {
        for (int i = 0; i < dayImages.Length; i++)
        {
            numberOfDiamondTexts[i].gameObject.SetActive(show);
            dayDiamondImages[i].gameObject.SetActive(show);
        }
    }


    /// <summary>
    /// Any difference from the stored claim day counts as a new day, not just a later one.
    /// </summary>
    static bool IsNewDay()
    {
        return DalDay.GetCurrentDay() != DataManager.Data.dailyRewardLastDay;
    }

    /// <summary>
    /// After OnFireStarted advances the counter, this returns the next day's shape rather than the
    /// one being claimed.
    /// </summary>
    ShapeBehaviour GetCurrentShape()
    {
        return giftShapeTransforms[DataManager.Data.dailyRewardCounter].GetComponent<ShapeBehaviour>();
    }

    private void OnDailyRewardButtonClicked()
    {
        if (!rewardMode)
        {
            AnalyticsWrapper.SendDailyRewardButtonClicked();
            rewardMode = true;
            // Same test as IsNewDay; an already-claimed day marks the shown shape nonFlammable.
            bool giveReward = DalDay.GetCurrentDay() != DataManager.Data.dailyRewardLastDay;
            GetCurrentShape().gameObject.SetActive(true);
            GetCurrentShape().nonFlammable = !giveReward;
            StartCoroutine(ShowRewardMenu());
            RewardModeEvent.Fire(true);
        }
        else
        {
            // Hides the exit controls; ShowRewardMenu notices rewardMode is false and plays the
            // reverse animation.
            rewardMode = false;
            backArrowImage.enabled = false;
            backArrowButton.gameObject.SetActive(false);
            dailyRewardText.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Escape only exits reward mode; it never enters it.
        if(rewardMode && Input.GetKeyDown(KeyCode.Escape))
        {
            OnDailyRewardButtonClicked();
        }
    }

    /// <summary>
    /// Start values are captured once, so the reverse pass returns each element to where it was
    /// when the panel opened. The title and play button move up one canvas height, the play shape
    /// one camera height in world units, the day container scales to 1 and rises four times its
    /// height, the reward button moves to the canvas top, and the gift shape moves to the world
    /// origin. The component needs a Canvas on the same GameObject.
    /// </summary>
    IEnumerator ShowRewardMenu()
    {
        ShowDailyDiamondNumbers(true);
        Vector2 canvasSize = GetComponent<Canvas>().DalSizeDelta();
        Vector2 camSize = Camera.main.DalSize();

        RectTransform dailyRewardButtonRectTransform = dailyRewardButton.GetRectTransform();
        DalInterpolationV2 titleAncPosInterpolation = new DalInterpolationV2(titleRectTransform.anchoredPosition,
                                                                             titleRectTransform.anchoredPosition + canvasSize.y * Vector2.up,
                                                                             DalEasing.SmoothStart3Stop3);
        DalInterpolationV2 buttonAncPosInterpolation = new DalInterpolationV2(buttonRectTransform.anchoredPosition,
                                                                              buttonRectTransform.anchoredPosition + canvasSize.y * Vector2.up,
                                                                              DalEasing.SmoothStart3Stop3);
        DalInterpolationV2 playShapePosInterpolation = new DalInterpolationV2(playShapeTransform.position,
                                                                              playShapeTransform.position + Vector3.up * camSize.y,
                                                                              DalEasing.SmoothStart3Stop3);
        DalInterpolationV2 dayContainerScaleInter = new DalInterpolationV2(dayContainer.localScale,
                                                                           Vector2.one,
                                                                           DalEasing.SmoothStart3Stop3);

        DalInterpolationV2 dayContainerAncPosInter = new DalInterpolationV2(dayContainer.anchoredPosition,
                                                                           dayContainer.sizeDelta.y * 4f * Vector2.up,
                                                                           DalEasing.SmoothStart3Stop3);
        DalInterpolationV2 rewardedButtonAncPosInterpolation = new DalInterpolationV2(dailyRewardButtonRectTransform.anchoredPosition,
                                                                                      (canvasSize.y - dailyRewardButtonRectTransform.sizeDelta.y) * Vector2.up,
                                                                                      DalEasing.SmoothStart3Stop3);

        DalInterpolationV2 giftShapePosInter = new DalInterpolationV2(giftShapeTransforms[DataManager.Data.dailyRewardCounter].position,
                                                                      Vector2.zero,
                                                                      DalEasing.SmoothStart3Stop3);

        // Disabling the button blocks clicks until the slide-in finishes.
        dailyRewardButton.enabled = false;
        yield return DalCoroutines.PlayAnimationLoop(0.5f, (nTime) =>
        {
            titleRectTransform.anchoredPosition = titleAncPosInterpolation.Interpolate(nTime);
            buttonRectTransform.anchoredPosition = buttonAncPosInterpolation.Interpolate(nTime);
            playShapeTransform.position = playShapePosInterpolation.Interpolate(nTime);
            dayContainer.localScale = dayContainerScaleInter.Interpolate(nTime);
            dayContainer.anchoredPosition = dayContainerAncPosInter.Interpolate(nTime);
            dailyRewardButtonRectTransform.anchoredPosition = rewardedButtonAncPosInterpolation.Interpolate(nTime);
            giftShapeTransforms[DataManager.Data.dailyRewardCounter].position = giftShapePosInter.Interpolate(nTime);
            return true;
        });
        dailyRewardButton.enabled = true;
        backArrowImage.enabled = true;
        dailyRewardText.gameObject.SetActive(true);
        backArrowButton.gameObject.SetActive(true);
        while (rewardMode) yield return null;

        // Read after the wait, so if a day was claimed meanwhile, this is the new shape; the
        // burned one is gone.
        Transform giftShapeTransform = GetCurrentShape().transform;
        yield return DalCoroutines.PlayAnimationLoop(0.5f, (nTime) =>
        {
            titleRectTransform.anchoredPosition = titleAncPosInterpolation.InterpolateReverse(nTime);
            buttonRectTransform.anchoredPosition = buttonAncPosInterpolation.InterpolateReverse(nTime);
            playShapeTransform.position = playShapePosInterpolation.InterpolateReverse(nTime);
            dayContainer.localScale = dayContainerScaleInter.InterpolateReverse(nTime);
            dayContainer.anchoredPosition = dayContainerAncPosInter.InterpolateReverse(nTime);
            dailyRewardButtonRectTransform.anchoredPosition = rewardedButtonAncPosInterpolation.InterpolateReverse(nTime);
            giftShapeTransform.position = giftShapePosInter.InterpolateReverse(nTime);
            return true;
        });
        // Fired only after the exit animation completes, so listeners restore their UI once the
        // menu is back in place.
        RewardModeEvent.Fire(false);
        ShowDailyDiamondNumbers(false);
    }

    private void OnEnable()
    {
        FireManager.EventFireStarted.Register(OnFireStarted);
    }

    private void OnDisable()
    {
        FireManager.EventFireStarted.Unregister(OnFireStarted);
    }

    /// <summary>
    /// rewardIdx is the counter value before OnFireStarted advanced it. The fill follows the burn,
    /// e.g. initLength 8 with 2 left gives 0.75. The loop ends when Unity's null check reports the
    /// shape destroyed.
    /// </summary>
    IEnumerator GiveReward(int rewardIdx)
    {
        AnalyticsWrapper.SendDailyReward();
        dayTexts[rewardIdx].enabled = false;
        dailyRewardButton.enabled = false;
        ShapeBehaviour giftShape = giftShapeTransforms[rewardIdx].GetComponent<ShapeBehaviour>();
        float initLength = giftShape.GetLength();
        while (giftShape != null)
        {
            dayFilledImages[rewardIdx].fillAmount = 1f - (giftShape.GetLength() / initLength);
            yield return null;
        }

        yield return GiveDiamonds(rewardIdx);

        if (UnitySingleton<AdsManager>.Instance.IsRewardedReady())
        {
            // 0 means waiting, 1 means the ad completed and 2 means it did not; only 1 pays the
            // same amount again.
            int result = 0;
            var popup = Instantiate(doubleRewardPopupPrefab).GetComponent<DoubleRewardPopup>();
            popup.Rewarded += (bool completed) =>
            {
                if (completed)
                {
                    result = 1;
                }
                else
                {
                    result = 2;
                }
            };

            while (result == 0)
            {
                yield return null;
            }

            if (result == 1)
            {
                yield return GiveDiamonds(rewardIdx);
            }
        }

        // The counter already points at the next day, so this brings in the following gift, marked
        // nonFlammable like any gift shown on a claimed day.
        ShapeBehaviour newShape = GetCurrentShape();
        newShape.gameObject.SetActive(true);
        newShape.nonFlammable = true;
        var shapePosInter = new DalInterpolationV2(newShape.transform.position, Vector2.zero, inter: DalEasing.SmoothStart3Stop3);
        yield return DalCoroutines.PlayAnimationLoop(0.25f, (nTime) =>
        {
            Vector2 shapePos = shapePosInter.Interpolate(nTime);
            newShape.transform.position = shapePos;
            return true;
        });
        dailyRewardText.text = Localizer.GetText("SEE_YOU_TOMORROW");
        dailyRewardButton.enabled = true;
    }

    /// <summary>
    /// Plays in three phases: the day circle shrinks to 0.8, the diamonds burst out onto a ring
    /// while the circle pops from 2 back to 1, and then each diamond curves to the diamond button.
    /// Each arrival adds one diamond, and the total is saved at the end.
    /// </summary>
    IEnumerator GiveDiamonds(int rewardIdx)
    {
        Vector2 canvasSize = GetComponent<Canvas>().pixelRect.size;
        Vector2 dayCirclePos = dayImages[rewardIdx].rectTransform.position;
        Vector2 endPos = diamondButtonDiamondImageTransform.position;
        // For example, day index 2 spawns 50 diamonds.
        int nDiamonds = DimondNumbers[rewardIdx];
        RectTransform[] diamonds = new RectTransform[nDiamonds];
        float[] diamondsRandoms = new float[nDiamonds];
        Vector2[] diamondExpPos = new Vector2[nDiamonds];

        float radius = canvasSize.x / 5f;

        var constractionInter = new DalInterpolation(1f, 0.8f, inter: DalEasing.SmoothStop3);
        yield return DalCoroutines.PlayAnimationLoop(0.25f, (nTime) =>
        {
            dayImages[rewardIdx].rectTransform.localScale = Vector3.one * constractionInter.Interpolate(nTime);
            return true;
        });

        SoundManager.Instance.PlaySuccess();

        for (int i = 0; i < nDiamonds; i++)
        {
            diamonds[i] = Instantiate(diamondImagePrefab, dayImages[rewardIdx].rectTransform.position, Quaternion.identity, dayImages[rewardIdx].rectTransform).GetComponent<RectTransform>();
            diamondsRandoms[i] = Random.Range(-1f, 1f);
            float l = Random.Range(radius * 0.6f, radius);
            // Ring targets are evenly spaced by angle: 10 diamonds sit 36 degrees apart, each at a
            // random distance between 0.6 and 1 times a fifth of the canvas pixel width.
            diamondExpPos[i] = dayCirclePos + (Vector2)(Quaternion.Euler(0, 0, (360f / nDiamonds) * i) * Vector3.up * l);
        }

        var expInter = new DalInterpolation(2f, 1f, inter: DalEasing.SmoothStop3);
        yield return DalCoroutines.PlayAnimationLoop(0.5f, (nTime) =>
        {

            for (int i = 0; i < nDiamonds; i++)
            {
                Vector2 diamondPos = DalEasing.Interpolate(dayCirclePos,
                                                           diamondExpPos[i],
                                                           nTime, inter: DalEasing.SmoothStop3);
                diamonds[i].position = diamondPos;
            }

            dayImages[rewardIdx].rectTransform.localScale = Vector3.one * expInter.Interpolate(nTime);

            return true;
        });

        int endDiamondNum = DataManager.Data.numberOfDiamonds + nDiamonds;
        int soundEffectCounter = 0;
        bool[] arrived = new bool[nDiamonds];
        yield return DalCoroutines.PlayAnimationLoop(0.75f, (float nTime) =>
        {
            float t = DalEasing.SmoothStart3(nTime);
            // Recomputed each frame from live positions, so the path follows the day image and the
            // button if they move.
            Vector2 middlePoint = (dayImages[rewardIdx].rectTransform.position + diamondButtonDiamondImageTransform.position) / 2;
            Vector2 leftMiddlePoint = middlePoint + Vector2.left * canvasSize.x * 0.3f;
            Vector2 rightMiddlePoint = middlePoint + Vector2.right * canvasSize.x * 0.3f;
            for (int i = 0; i < nDiamonds; i++)
            {
                float ratio = (float)i / (float)nDiamonds;
                // Spreads the bend points left to right by index across 0.3 canvas widths either
                // side of the midpoint, with a random vertical offset of up to a fifth of the
                // canvas height.
                Vector2 middlePointOfDiamond = Vector2.Lerp(leftMiddlePoint, rightMiddlePoint, ratio);
                middlePointOfDiamond.y += canvasSize.y / 5 * diamondsRandoms[i];
                // The factor lies between 1 and 3, so a diamond reaches the button when t is
                // between 1/3 and 1; with a random value of 0 it arrives at t = 0.5. Vector3.Lerp
                // clamps, so it then stays put.
                float startTime = t * (diamondsRandoms[i] + 2f);
                Vector3 diamondPos = Vector3.Lerp(Vector3.Lerp(diamondExpPos[i],
                                                               middlePointOfDiamond,
                                                               t), endPos, startTime);
                diamonds[i].position = diamondPos; 
                // arrived makes each diamond count once, even though startTime stays at or above 1
                // on later frames.
                if (startTime >= 0.999f && !arrived[i])
                {
                    arrived[i] = true;
                    DiamondMenuButton.PunchDiamondButton.Fire();
                    // Capping at endDiamondNum keeps the total from going beyond the starting
                    // count plus nDiamonds.
                    DataManager.Data.numberOfDiamonds = Mathf.Min(DataManager.Data.numberOfDiamonds + 1, endDiamondNum);
                    if (soundEffectCounter == 0)
                    {
                        SoundManager.Instance.PlaySuccess();
                    }
                    // The modulus uses the new total, not nDiamonds. With 0 owned and 10 won, the
                    // sound plays on every second arrival; with 90 owned and 10 won, it plays on
                    // one arrival in 20.
                    soundEffectCounter = (soundEffectCounter + 1) % (endDiamondNum / 5);
                }
            }
            return true;
        });

        for (int i = 0; i < nDiamonds; i++)
        {
            Destroy(diamonds[i].gameObject);
        }
        DataManager.Save();
    }

    /// <summary>
    /// Claiming is saved before any animation runs, so progress is kept even if the reward
    /// coroutine is cut short. The counter wraps after the seventh day, from 6 back to 0.
    /// </summary>
    private void OnFireStarted(Vector2 pos)
    {
        if (rewardMode)
        {
            int counter = DataManager.Data.dailyRewardCounter;
            DataManager.Data.dailyRewardLastDay = DalDay.GetCurrentDay();
            DataManager.Data.dailyRewardCounter = (DataManager.Data.dailyRewardCounter + 1) % 7;
            DataManager.Save();
            StartCoroutine(GiveReward(counter));
        }
    }

    /// <summary>
    /// Carries true when reward mode is entered and false after the exit animation ends; MainMenu
    /// listens to it.
    /// </summary>
    public class RewardModeEvent : DalEvent<RewardModeEvent, bool> { }
}
