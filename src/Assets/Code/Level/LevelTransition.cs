/*
 * Shows a persistent overlay between levels with chapter progress, the level number, a grid of
 * level icons and a diamond reward. Setup fills the texts and icons from the save data and must
 * run before any transition event, since the other methods read the chapter and diamond count it
 * stores. On a transition out it slides the container to one side, plays the completion effect for
 * a newly completed level, sets initAnimationCompleted and keeps the diamond total current until
 * Continue is called. On a transition in it slides to the other side and destroys itself once its
 * SlideCanvas stops sliding.
 */
using System.Collections;
using UnityEngine;
using Pelnelin;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class LevelTransition : MonoBehaviour
{
    public Text levelNoText;
    public TextMeshProUGUI chapterTitleText;
    public TextMeshProUGUI chapterProgressText;
    public GridLayoutGroup gridLayoutGroup;
    public Sprite lockedLevelSprite;
    public Sprite completedLevelSprite;
    public Image chapterIconImage;
    public Image filledCircleImage;
    public Image dashedCircleImage;
    public Image[] levelIconImages;
    public RectTransform containerTransform;
    /// <summary>
    /// Resting local position captured in Awake; each transition places the container one canvas
    /// width to the left or right of it.
    /// </summary>
    private Vector3 containerTransformInitPos;
    public RectTransform completedLevelTransform;
    public RectTransform[] diamonds;
    /// <summary>
    /// World positions recorded in Setup; SetupDiamondIcons puts the icons back here before each
    /// fly-in so a replayed reward starts from the same spots.
    /// </summary>
    public Vector2[] diamondsInitPos;
    public RectTransform diamondButtonDiamondImageTransform;
    public Text diamondNumberText;
    public RectTransform diamondButtonTransform;
    private Canvas canvas;
    private RectTransform canvasTransform;

    public enum Type : int
    {
        LevelComplete = 0,
        NewLevelComplete = 1,
        ToLevelMenu = 2,
        FromLevelMenu = 3
    }

    public Type type = Type.LevelComplete;
    int levelNo;
    ChapterList.Chapter chapter;
    bool chapterCompleted;
    /// <summary>
    /// Reward size set in Setup: 2 diamonds per level, or 6 when the level completes its chapter.
    /// </summary>
    int nDiamonds;
    /// <summary>
    /// Set by Continue; the wait loop at the end of OnTransitionOut runs until this is true.
    /// </summary>
    private bool goToNextLevel;
    /// <summary>
    /// Kept so a theme preview click can cancel the transition that is running.
    /// </summary>
    private TransitionInfo transitionOutInfo;

    /// <summary>
    /// Read by LevelTransitionMenu, which ignores button clicks until this is true.
    /// </summary>
    public bool initAnimationCompleted = false;
	private void Awake()
	{
        // Kept across scene loads so the same instance can handle both the out and in halves of a
        // transition; it removes itself at the end of OnTransitionIn.
        DontDestroyOnLoad(this);
        canvas = GetComponent<Canvas>();
        canvasTransform = (RectTransform)canvas.transform;
        containerTransformInitPos = containerTransform.transform.localPosition;

        // Clone material
        filledCircleImage.material = new Material(filledCircleImage.material);
        // Starts with an empty ring; PlayCompleteEffect animates both properties up to their final
        // values.
        filledCircleImage.material.SetFloat("_FillAmount", 0.0f);
        filledCircleImage.material.SetFloat("_FillCenter", 0.8f);
    }

    public void Setup(Type type, int levelNo)
    {
        this.type = type;
        this.levelNo = levelNo;
        chapter = CustomSceneManager.ChapterList.GetChapterWithLevelNo(levelNo);
        int nLevels = chapter.NumberOfLevels;
        // Completed levels are counted from the saved last level, not from levelNo.
        int nCompletedLevels = chapter.GetNumberOfCompletedLevels(DataManager.Data.lastLevel);

        chapterIconImage.sprite = chapter.chapterIcon;
        chapterTitleText.text = chapter.chapterName;
        chapterProgressText.text = nCompletedLevels + "/" + nLevels;
        levelNoText.text = levelNo + "";
        nDiamonds = 2;
        // For example, a level that completes its chapter gives 2 + 4 = 6 diamonds and turns on
        // the chapter animation and the longer diamond flight.
        if (chapter.IsChapterComplete(levelNo))
        {
            nDiamonds += 4;
            chapterCompleted = true;
        }

        // The counter is shown one lower and the diamond total without this reward, so the
        // completion effect can count both up; for example 5/10 is shown as 4/10. The dashed
        // circle is hidden until PlayCompleteEffect scales it back in.
        if (type == Type.NewLevelComplete)
        {
            nCompletedLevels--;
            chapterProgressText.text = nCompletedLevels + "/" + nLevels;
            dashedCircleImage.rectTransform.localScale = Vector3.zero;
            diamondNumberText.text = (DataManager.Data.numberOfDiamonds - nDiamonds) + "";
        }
        else
        {
            diamondNumberText.text = DataManager.Data.numberOfDiamonds + "";
        }

        // Using the lowered count makes completedLevelTransform the icon of the level just
        // completed, which is where the filled circle flies to.
        SetupLevelIconImages(nLevels, nCompletedLevels);

        diamondsInitPos = new Vector2[diamonds.Length];
        for (int i = 0; i < diamonds.Length; i++)
        {
            // All diamonds start hidden; SetupDiamondIcons shows only the first nDiamonds of them.
            diamonds[i].gameObject.SetActive(false);
            diamondsInitPos[i] = diamonds[i].position;
        }
    }

    /// <summary>
    /// Shows the first nDiamonds icons at their recorded start positions and hides the rest.
    /// </summary>
    void SetupDiamondIcons()
    {
        for (int i = 0; i < diamonds.Length; i++)
        {
            diamonds[i].gameObject.SetActive(i < nDiamonds);
            diamonds[i].position = diamondsInitPos[i];
        }
    }

    private void OnEnable()
    {
        // Handlers are added while enabled and removed in OnDisable, so a disabled or destroyed
        // overlay gets no transition, preview or theme events.
        DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.RegisterCoroutine(OnTransitionOut);
        DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.RegisterCoroutine(OnTransitionIn);
        DalEvent<ThemeContainer.PreviewButtonClickEvent>.Register(OnPreviewButtonClicked);
        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    private void OnDisable()
    {
        DalEvent<CustomSceneManager.TransitionOutEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionOut);
        DalEvent<CustomSceneManager.TransitionInEvent, TransitionInfo>.UnregisterCoroutine(OnTransitionIn);
        DalEvent<ThemeContainer.PreviewButtonClickEvent>.Unregister(OnPreviewButtonClicked);
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    /// <summary>
    /// Reapplies sprites and the theme colour, using the full saved completed count rather than the
    /// lowered one from Setup.
    /// </summary>
    private void OnThemeChanged()
    {
        int nLevels = chapter.NumberOfLevels;
        int nCompletedLevels = chapter.GetNumberOfCompletedLevels(DataManager.Data.lastLevel);
        SetupLevelIconImages(nLevels, nCompletedLevels);
    }

    private IEnumerator OnTransitionOut(TransitionInfo info)
    {
        transitionOutInfo = info;
        // Any direction other than these two leaves the container where it is.
        if (info.direction == TransitionInfo.Direction.LeftToRight)
        {
            containerTransform.localPosition = containerTransformInitPos + Vector3.right * canvasTransform.rect.width;
        }
        else if (info.direction == TransitionInfo.Direction.RightToLeft)
        {
            containerTransform.localPosition = containerTransformInitPos + Vector3.left * canvasTransform.rect.width;
        }

        yield return new WaitForSeconds(0.5f);

        if (type == Type.NewLevelComplete)
        {
            yield return PlayCompleteEffect();
        }


        initAnimationCompleted = true;

        // Keeps the diamond counter equal to the saved total, for example after a rewarded ad,
        // until Continue lets this coroutine end.
        while (!goToNextLevel)
        {
            diamondNumberText.text = DataManager.Data.numberOfDiamonds + "";
            yield return null;
        }
    }

    /// <summary>
    /// Marks the running transition as cancelled and removes the overlay.
    /// </summary>
    void OnPreviewButtonClicked() {
        transitionOutInfo.cancelTransition = true;
        Destroy(gameObject);
    }

    public void Continue()
    {
        goToNextLevel = true;
        Debug.Log("Continue");
    }

    /// <summary>
    /// Adds the reward to the saved total and replays the fly-in. SendDiamonds counts from total
    /// minus nDiamonds, so with 20 diamonds and a 6 reward the total becomes 26 and the counter
    /// steps 21, 22 and so on up to 26.
    /// </summary>
    public void GiveReward()
    {
        Debug.Log("GiveReward!");
        DataManager.Data.numberOfDiamonds += nDiamonds;
        StartCoroutine(SendDiamonds());
    }

    /// <summary>
    /// Positions the container on the side opposite to the transition out, then waits for the
    /// SlideCanvas on this object to finish before destroying the overlay.
    /// </summary>
    private IEnumerator OnTransitionIn(TransitionInfo info)
    {
        if (info.direction == TransitionInfo.Direction.LeftToRight)
        {
            containerTransform.localPosition = containerTransformInitPos + Vector3.left * canvasTransform.rect.width;
        }
        else if (info.direction == TransitionInfo.Direction.RightToLeft)
        {
            containerTransform.localPosition = containerTransformInitPos + Vector3.right * canvasTransform.rect.width;
        }

        SlideCanvas slideCanvas = GetComponent<SlideCanvas>();
        while (slideCanvas.Sliding)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Plays three steps in order: the ring fills while turning, the filled ring flies into the
    /// completed level's icon, and the container shakes while the next level number and the
    /// progress count appear. After that come the chapter animation when there is one, the diamond
    /// flight and a half-second pause.
    /// </summary>
    IEnumerator PlayCompleteEffect()
    {
        yield return DalCoroutines.PlayAnimationLoop(0.5f, (float nTime) =>
        {
            float bothAmount = DalEasing.SmoothStart2Stop2(nTime);
            float fillCenter = 1.0f - DalEasing.SmoothStop2(nTime);
            filledCircleImage.material.SetFloat("_FillAmount", bothAmount);
            filledCircleImage.material.SetFloat("_FillCenter", fillCenter);

            // The turn grows with the square of the fill, for example -45 degrees at half fill and
            // -180 degrees when full.
            filledCircleImage.rectTransform.rotation = Quaternion.Euler(0.0f, 0.0f, -180 * bothAmount * bothAmount);
            return true;
        });

        levelNoText.rectTransform.localScale = Vector3.zero;
        // The start pose is captured once, so every frame interpolates from the same point to the
        // target icon.
        Vector3 filledStartPos = filledCircleImage.rectTransform.position;
        Vector2 filledStartSize = filledCircleImage.rectTransform.sizeDelta;
        yield return DalCoroutines.PlayAnimationLoop(0.5f, (float nTime) =>
        {
            float timeSquare = DalEasing.SmoothStart4(nTime);
            filledCircleImage.rectTransform.position = Vector3.Lerp(filledStartPos, completedLevelTransform.position, timeSquare);
            filledCircleImage.rectTransform.sizeDelta = Vector3.Lerp(filledStartSize, completedLevelTransform.sizeDelta, timeSquare);
            return true;
        });

        // Shake for 0.5 s with strength 50, vibrato 10, randomness 90, no snapping and a fade out.
        Tween shakeT = containerTransform.DOShakeAnchorPos(0.5f, 50, 10, 90, false, true);
        levelNoText.text = string.Empty + (levelNo + 1);
        // Counts completion as if levelNo + 1 were the last level, which includes the level just
        // finished.
        chapterProgressText.text = chapter.GetNumberOfCompletedLevels(levelNo + 1) + "/" + chapter.NumberOfLevels;
        SoundManager.Instance.PlayTransitionOut();
        levelNoText.rectTransform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        dashedCircleImage.rectTransform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        while (shakeT.IsPlaying()) yield return null;

        if (chapterCompleted)
        {
            yield return PlayChapterCompleteAnim();
        }

        yield return SendDiamonds();

        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Shows the reward icons, waits 0.3 s of real time, then moves them into the diamond button.
    /// Each arrival hides the icon, punches the button, plays a sound and raises the counter by
    /// one. The final line sets the counter to the saved total whatever number of arrivals was
    /// shown.
    /// </summary>
    IEnumerator SendDiamonds()
    {
        SetupDiamondIcons();
        yield return new WaitForSecondsRealtime(0.3f);

        float diamondsMovementDuration = 0.5f;
        // A chapter reward has six diamonds, so the flight is given twice as long.
        if (chapterCompleted)
        {
            diamondsMovementDuration = 1.0f;
        }

        Tween diamondButtonPunch = null;
        int diamondNumberOffset = 1;
        yield return DalCoroutines.PlayAnimationLoop(diamondsMovementDuration, (float nTime) =>
        {
            for (int i = 0; i < diamonds.Length; i++)
            {
                // Each index has its own speed factor 2 + 0.5i, so the input reaches 1 at nTime
                // 0.5 for index 0 and at 0.4 for index 1. Because each frame moves from the
                // current position, the icon closes in faster than a straight lerp.
                float t = DalEasing.SmoothStart2(nTime * (2.0f + i * 0.5f));
                diamonds[i].position = Vector3.Lerp(diamonds[i].position, diamondButtonDiamondImageTransform.position, t);
                // Icons that are hidden, either never shown or already arrived, skip this block,
                // so each shown icon is counted once.
                if (t >= 1.0f && diamonds[i].gameObject.activeSelf)
                {
                    diamonds[i].gameObject.SetActive(false);

                    if (diamondButtonPunch != null && diamondButtonPunch.IsActive())
                    {
                        // The running punch is finished first so quick arrivals do not stack their
                        // scale changes.
                        diamondButtonPunch.Complete();
                    }

                    diamondButtonPunch = diamondButtonTransform.DOPunchScale(Vector3.one * 0.1f, 0.15f, 10, 1.0f);
                    SoundManager.Instance.PlaySuccess();
                    int number = DataManager.Data.numberOfDiamonds - nDiamonds + (diamondNumberOffset++);
                    diamondNumberText.text = number + "";
                }
            }
            return true;
        });
        diamondNumberText.text = DataManager.Data.numberOfDiamonds + "";
    }

    /// <summary>
    /// Pops each level icon in turn so that the whole row takes about 0.5 s, with the pitch rising
    /// from 0.8 toward 1.0. For example, with 10 levels the icons pop 0.05 s apart at pitches 0.80
    /// to 0.98. After the last pop ends, all icons pop again together from twice their size.
    /// </summary>
    IEnumerator PlayChapterCompleteAnim() {
        int nLevels = chapter.NumberOfLevels;
        WaitForSeconds wait = new WaitForSeconds(0.5f / nLevels);
        Tween t = null;
        for (int i = 0; i < nLevels; i++)
        {
            levelIconImages[i].rectTransform.localScale = Vector3.one * 1.5f;
            levelIconImages[i].sprite = completedLevelSprite;
            t = levelIconImages[i].rectTransform.DOScale(Vector3.one, 0.5f);
            SoundManager.Instance.PlayBurnShort(Mathf.Lerp(0.8f, 1.0f, ((float)i) / nLevels));
            yield return wait;
        }

        while (t.IsPlaying()) yield return null;

        for (int i = 0; i < nLevels; i++)
        {
            levelIconImages[i].rectTransform.localScale = Vector3.one * 2.0f;
            levelIconImages[i].sprite = completedLevelSprite;
            t = levelIconImages[i].rectTransform.DOScale(Vector3.one, 0.5f);
        }

        SoundManager.Instance.PlaySuccess();
        while (t.IsPlaying()) yield return null;
    }

    /// <summary>
    /// Icons below the completed count get the completed sprite, icons up to nLevels get the locked
    /// sprite, and the rest are hidden. The icon at index nCompletedLevels becomes the flight
    /// target; if that index is past the array, the target stays as it was.
    /// </summary>
    void SetupLevelIconImages(int nLevels, int nCompletedLevels)
    {
        for (int i = 0; i < levelIconImages.Length; i++)
        {
            if (i == nCompletedLevels)
            {
                completedLevelTransform = levelIconImages[i].rectTransform;
            }

            if (i < nCompletedLevels)
            {
                levelIconImages[i].sprite = completedLevelSprite;
                levelIconImages[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;
                levelIconImages[i].gameObject.SetActive(true);
            }
            else if (i < nLevels)
            {
                levelIconImages[i].sprite = lockedLevelSprite;
                levelIconImages[i].color = GameThemeManager.Theme.levelMenuLevelButtonColor;
                levelIconImages[i].gameObject.SetActive(true);
            }
            else
            {
                levelIconImages[i].gameObject.SetActive(false);
            }
        }

        // Columns: 3 from 15 levels up, 2 from 10 to 14 and 1 below 10. For example, 12 levels
        // give thirds 4, so 2 columns, and halves 6, which keeps 2.
        int thirds = nLevels / 3;
        int halves = nLevels / 2;
        int constraintCount = 3;
        if (thirds < 5) constraintCount = 2;

        if (halves < 5) constraintCount = 1;

        gridLayoutGroup.constraintCount = constraintCount;
    }
}
