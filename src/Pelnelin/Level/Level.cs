/*
 * Per-level controller: it prepares ads and analytics on start, then polls the shape group every
 * frame to decide between completion and game over. Completion waits for explosions to end and the
 * game to be unpaused. It then unlocks the next level, grants diamonds the first time, may show an
 * interstitial and transitions onward. Game over and Restart both reach CRestart, which may show
 * an interstitial and reloads the same level.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.ExistsInScene, true, "")]
public class Level : UnitySingleton<Level>
{
    /// <summary>
    /// Centered on the origin, 4.25 wide and 6.25 tall, with its minimum corner at (-2.125,
    /// -3.125).
    /// </summary>
    public static readonly Rect LevelBoundRect = new Rect(new Vector2(4.25f, 6.25f) * -1f * 0.5f, new Vector2(4.25f, 6.25f));

    public bool LevelCompleteFlag { get; private set; } = false;

    public class EventComplete : DalEvent<EventComplete> { }

    public class EventGameOver : DalEvent<EventGameOver> { }

    public class EventRestart : DalEvent<EventRestart> { }

    public class EventShowInterAd : DalEvent<EventShowInterAd> { }

    public ShapeGroup.Id groupId;
    private ShapeGroup shapeGroup;

    public GameObject levelTransitionPrefab;

    private bool restartFlag = false;

    protected override void OnAwake()
    {
        shapeGroup = ShapeGroup.GetShapeGroup(groupId, true);
        // Sound counters are reset so pitch rises start fresh each level.
        SoundEffectController.ResetCounter();

        if (DataManager.Data.adsRemoved == false)
        {
            if (AdsManager.Instance.IsInterstitialReady() == false)
            {
                AdsManager.Instance.LoadInterstitial();
            }

            AdsManager.Instance.ShowBanner();
        }

        if (AdsManager.Instance.IsRewardedReady() == false)
        {
            AdsManager.Instance.LoadRewarded();
        }

        AnalyticsWrapper.SendLevelStart();

        ExplotionSoundEffect.ResetExplotionCounter();
        StartCoroutine(TrackGameState());
    }

    private IEnumerator TrackGameState()
    {
        // The first check happens one frame after OnAwake.
        yield return null;
        // The this != null test ends the loop once the object is destroyed.
        while (this != null && enabled == true)
        {
            var levelComplete = shapeGroup.AnyPoints() == false;
            // Completion is checked first, so a frame that meets both conditions counts as
            // complete.
            if (levelComplete && CustomSceneManager.TransitionFlag == false)
            {
                StartCoroutine(LevelComplete());
                yield break;
            }

            // Out of fires: nothing is burning, no fires remain and no explosion is alive.
            var outOfFires = shapeGroup.AnyBurningPoints() == false && shapeGroup.FireManager.numberOfFires == 0 && Explotion.NumberOfExplotion == 0;
            // Also lost when nothing is burning, no explosion is alive and every remaining shape
            // is non-flammable.
            var onlyNonFlammableLeft = shapeGroup.AnyBurningPoints() == false && Explotion.NumberOfExplotion == 0 && shapeGroup.GetNumberOfShapes() == shapeGroup.GetNumberOfNonFlammableShapes();
            var gameOver = outOfFires || onlyNonFlammableLeft;
            if (gameOver && CustomSceneManager.TransitionFlag == false)
            {
                StartCoroutine(GameOver());
                yield break;
            }

            yield return null;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && CustomSceneManager.TransitionFlag == false && GameState.Paused == false)
        {
            GoToLevelMenu();
        }
    }

    private IEnumerator GameOver()
    {
        EventGameOver.Fire();

        yield return new WaitForSeconds(0.5f);

        yield return CRestart();
    }

    private IEnumerator LevelComplete()
    {
        LevelCompleteFlag = true;

        // Unlocking waits until all explosions end and the game is unpaused.
        while (Explotion.NumberOfExplotion != 0 || GameState.Paused)
        {
            yield return null;
        }

        var nextLevel = CustomSceneManager.CurrentLevel + 1;
        var newLevelComplete = DataManager.Data.UnlockLevel(nextLevel);

        // Rewards and the NewLevelComplete transition apply only when UnlockLevel returns true.
        if (newLevelComplete)
        {
            AnalyticsWrapper.SendLevelCompleted();
            GiveDiamonds();
        }

        yield return EventComplete.FireAndWait(false);

        if (DataManager.Data.adsRemoved == false && CustomSceneManager.CurrentLevel != RateUsPopup.BeforeRateUsLevel && AdsManager.Instance.IsInterstitialReady() && GameState.IsInterTime())
        {
            yield return ShowInterstitial();
        }
        
        // Past the last level the player returns to the menu instead of loading another level.
        if (nextLevel > CustomSceneManager.LevelList.NumberOfLevels)
        {
            GoToLevelMenu();
        }
        else
        {
            LevelTransition.Type type = LevelTransition.Type.LevelComplete;
            if (newLevelComplete)
            {
                type = LevelTransition.Type.NewLevelComplete;
            }

            SoundManager.Instance.PlayTransitionOut();

            Instantiate(levelTransitionPrefab).GetComponent<LevelTransition>().Setup(type, CustomSceneManager.CurrentLevel);

            TransitionInfo info = new TransitionInfo(TransitionInfo.Direction.LeftToRight, CustomSceneManager.CurrentScene, "Game", nextLevel);
            CustomSceneManager.DoTransition(info);

            // The object destroys itself after starting the transition, which also stops its
            // coroutines.
            Destroy(gameObject);
        }
    }

    private void GiveDiamonds()
    {
        var isChapterComplete = CustomSceneManager.ChapterList.GetChapterWithLevelNo(CustomSceneManager.CurrentLevel).IsChapterComplete(CustomSceneManager.CurrentLevel);

        // 2 diamonds per new completion, plus 4 more when this level completes its chapter, for 6.
        DataManager.Data.numberOfDiamonds += 2;
        if (isChapterComplete)
        {
            DataManager.Data.numberOfDiamonds += 4;
        }

        DataManager.Save();
    }

    private void GoToLevelMenu()
    {
        CustomSceneManager.Instance.ShowLevelNoTransition(LevelTransition.Type.ToLevelMenu, CustomSceneManager.CurrentLevel);

        TransitionInfo info = new TransitionInfo(TransitionInfo.Direction.RightToLeft, CustomSceneManager.CurrentScene, "LevelMenu", CustomSceneManager.UnassignedLevelNo);
        CustomSceneManager.DoTransition(info);
    }

    public void Restart()
    {
        // restartFlag blocks repeated requests and is never cleared on this object.
        if (restartFlag == false && CustomSceneManager.TransitionFlag == false)
        {
            restartFlag = true;
            AnalyticsWrapper.SendRestart();
            StartCoroutine(CRestart());
        }
    }

    /// <summary>
    /// GameOver calls this directly, bypassing restartFlag and the restart analytics.
    /// </summary>
    private IEnumerator CRestart()
    {
        if (DataManager.Data.adsRemoved == false && AdsManager.Instance.IsInterstitialReady() && GameState.IsInterTime())
        {
            yield return ShowInterstitial();
        }

        EventRestart.Fire();

        TransitionInfo transitionInfo = new TransitionInfo(TransitionInfo.Direction.BottomToTop, CustomSceneManager.CurrentScene, "Game", CustomSceneManager.CurrentLevel);
        CustomSceneManager.DoTransition(transitionInfo);
    }

    private IEnumerator ShowInterstitial()
    {
        EventShowInterAd.Fire();
        SoundManager.Instance.MuteBackground();
        AdsManager.Instance.ShowInterstitial();
        AnalyticsWrapper.SendInterstitial();
        // Polls each frame until the ad closes, then restores the background music.
        while (AdsManager.Instance.IsInterstitialShowing())
        {
            yield return null;
        }
        SoundManager.Instance.UnmuteBackground();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(LevelBoundRect.center, LevelBoundRect.size);
    }
}
