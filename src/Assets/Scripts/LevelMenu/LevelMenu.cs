/*
 * Builds the level menu scene. On Start it instantiates one chapter prefab per chapter from the
 * scene manager's chapter list, waits a frame, then scrolls so the chapter holding the last
 * reached level is in view. Level-select events from buttons start a transition to the game, and
 * the main menu button or the Escape key starts one back to the main menu. When a transition out
 * runs, every level button goes back to the pool once the transition's duration has passed.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelMenu : MonoBehaviour
{
    private ChapterList chapterList;

    public GameObject chapterPrefab;
    public Scrollbar scrollbar;
    public ScrollRect scrollRect;
    public RectTransform chapterContainer;

    public Button mainMenuButton;

    private void Awake()
    {
        chapterList = CustomSceneManager.ChapterList;

        mainMenuButton.onClick.AddListener(OnMainMenuButtonClicked);

        UnitySingleton<AdsManager>.Instance.HideBanner();
    }

    IEnumerator Start()
    {
        yield return Setup();
    }

    void LoadChapter(int chapterIndex)
    {
        GameObject newChapter = Instantiate(chapterPrefab, chapterContainer);

        // GetChapterWithChapterIdx also stamps the index into the data handed to Setup.
        Chapter chapter = newChapter.GetComponent<Chapter>();
        chapter.name = "C" + chapterIndex;
        chapter.Setup(chapterList.GetChapterWithChapterIdx(chapterIndex));
    }

    IEnumerator Setup()
    {
        for (int i = 0; i < chapterList.NumberOfChapters; i++)
        {
            LoadChapter(i);            
        }

        // Waiting one frame lets the layout size and place the chapters before SetScrollPos reads
        // their rects.
        yield return null;

        SetScrollPos();

        UnitySingleton<SoundManager>.Instance.PlayTransitionIn();
    }

    void SetScrollPos()
    {
        float parentSizeY = scrollRect.content.sizeDelta.y;

        int chapterIdx = chapterList.GetChapterWithLevelNo(DataManager.Data.lastLevel).chapterIdx;
        // Child order matches chapter index because Setup instantiates the chapters in index
        // order.
        RectTransform chapter = chapterContainer.GetChild(chapterIdx).GetComponent<RectTransform>();

        float pos = Mathf.Abs(chapter.anchoredPosition.y);
        // A chapter in the upper half of the content is shifted up by one chapter height, and one
        // in the lower half is shifted down. Example: content 3000 tall and a chapter at y -600
        // that is 400 tall give 200 / 3000, so the normalized position is about 0.93.
        if(pos < parentSizeY / 2)
            pos -= Mathf.Abs(chapter.sizeDelta.y);
        else
            pos += Mathf.Abs(chapter.sizeDelta.y);

        float relativePos = (pos / parentSizeY);
        // A vertical normalized position of 1 is the top, so the distance from the top is
        // inverted.
        relativePos = 1f - Mathf.Clamp01(relativePos);

        scrollRect.verticalNormalizedPosition =  relativePos;
    }

    private void Optimize()
    {
        var layoutGroups = FindObjectsOfType<VerticalLayoutGroup>();
        foreach (var layoutGroup in layoutGroups)
            layoutGroup.enabled = false;

        var gridLayoutGroups = FindObjectsOfType<GridLayoutGroup>();
        foreach (var gridLayoutGroup in gridLayoutGroups)
            gridLayoutGroup.enabled = false;

        var fitters = FindObjectsOfType<ContentSizeFitter>();
        foreach (var fitter in fitters)
            fitter.enabled = false;

        var layoutElements = FindObjectsOfType<LayoutElement>();
        foreach (var layoutElement in layoutElements)
            layoutElement.enabled = false;
    }

    void OnEnable()
    {
        LevelButton.EventLevelSelect.Register(OnLevelSelected);
        CustomSceneManager.TransitionOutEvent.RegisterCoroutine(OnTransitionOut);
    }

    void OnDisable()
    {
        LevelButton.EventLevelSelect.Unregister(OnLevelSelected);
        CustomSceneManager.TransitionOutEvent.UnregisterCoroutine(OnTransitionOut);
    }

    private void OnMainMenuButtonClicked()
    {
        // GO BACK TO MAIN MENU
        TransitionInfo transition = new TransitionInfo(
            TransitionInfo.Direction.RightToLeft,
            CustomSceneManager.CurrentScene,
            "MainMenu",
            -1
        );

        CustomSceneManager.DoTransition(transition);
    }

    private void OnLevelSelected(int levelNo)
    {
        UnitySingleton<CustomSceneManager>.Instance.ShowLevelNoTransition(LevelTransition.Type.FromLevelMenu, levelNo);

        // GO TO GAME SCREEN
        TransitionInfo transition = new TransitionInfo(
            TransitionInfo.Direction.LeftToRight,
            CustomSceneManager.CurrentScene,
            "Game",
            levelNo
        );

        CustomSceneManager.DoTransition(transition);
    }

    private void OptimizeBeforeTransition()
    {
        EventSystem.current.enabled = false;
        FindObjectOfType<ScrollRect>().enabled = false;

        chapterContainer.sizeDelta = new Vector2(0, 0);

        var chapters = FindObjectsOfType<Chapter>();
        foreach (var chapter in chapters)
        {
            if (!chapter.Active)
                Destroy(chapter.gameObject);
        }
    }

    private void LateUpdate()
    {
        // Forces the scrollbar handle to a tenth of its track every frame.
        scrollbar.size = 0.1f;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Ignored while a transition is running. The component then destroys itself so Escape
            // can't start a second transition.
            if (CustomSceneManager.TransitionFlag == false)
            {
                OnMainMenuButtonClicked();
                Destroy(this);
            }
        }
    }

    IEnumerator OnTransitionOut(TransitionInfo info)
    {
        // Waits out the transition before releasing the buttons, so they stay visible during it.
        yield return new WaitForSeconds(info.duration);
        LevelButton[] buttons = FindObjectsOfType<LevelButton>();
        foreach(LevelButton button in buttons)
            UnitySingleton<LevelButtonPool>.Instance.ReleaseLevelButton(button.gameObject);
    }
}
