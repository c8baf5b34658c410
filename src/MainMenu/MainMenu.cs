/*
 * Drives the main menu scene. Awake starts the background particles and theme particle controller
 * and preloads a rewarded ad if none is ready. The first-open tutorial is hidden while the daily
 * reward panel is open and scaled away once a fire starts. Clearing a Decor-group shape starts
 * Play, which waits until no explosions remain and then switches scenes: to Game with level 1 on
 * first open, otherwise to LevelMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Pelnelin;
using GroupId = ShapeGroup.Id;

public class MainMenu : MonoBehaviour
{
    public GameObject firstTutorial;

    private void Awake()
    {
        UnitySingleton<BackgroundParticles>.TouchInstance();
        Instantiate(GameThemeManager.Theme.particleControllerPrefab);
        if(!UnitySingleton<AdsManager>.Instance.IsRewardedReady())
        {
            UnitySingleton<AdsManager>.Instance.LoadRewarded();
        }
    }

    private void Start()
    {
        // The tutorial starts active in the scene and is switched off for any launch after the
        // first.
        if(!DataManager.Data.firstOpen)
        {
            firstTutorial.SetActive(false);
        }
        StartCoroutine(DevWindow.CheckDevMode());
    }

    private void OnEnable()
    {
        ShapeBehaviour.EventClear.Register(OnShapeCleared);
        FireManager.EventFireStarted.Register(OnFireStarted);
        DailyReward.RewardModeEvent.Register(OnRewardedMode);
    }

    private void OnDisable()
    {
        ShapeBehaviour.EventClear.Unregister(OnShapeCleared);
        FireManager.EventFireStarted.Unregister(OnFireStarted);
        DailyReward.RewardModeEvent.Unregister(OnRewardedMode);
    }

    /// <summary>
    /// Only matters on first open: the tutorial hides while reward mode is on and comes back when
    /// it ends.
    /// </summary>
    private void OnRewardedMode(bool rewardModeOn)
    {
        if (DataManager.Data.firstOpen)
        {
            if (rewardModeOn)
            {
                firstTutorial.SetActive(false);
            }
            else
            {
                firstTutorial.SetActive(true);
            }
        }
    }

    private void OnFireStarted(Vector2 firePos)
    {
        // The activeSelf check avoids tweening an already hidden tutorial; it is deactivated once
        // its 0.3-second shrink completes.
        if (firstTutorial.activeSelf)
        {
            firstTutorial.transform.DOScale(0, 0.3f).OnComplete(()=> firstTutorial.SetActive(false));
        }
    }

    private void OnShapeCleared(ShapeBehaviour shape)
    {
        if (shape.groupId == GroupId.Decor)
        {
            StartCoroutine(Play());
        }
    }

    private IEnumerator Play()
    {
        // Waits for every explosion to finish so the scene does not change mid-effect.
        while(Explotion.NumberOfExplotion != 0)
        {
            yield return null;
        }

        if (DataManager.Data.firstOpen)
        {
            // Cleared before the transition, so the next Decor clear goes to LevelMenu.
            DataManager.Data.firstOpen = false;
            TransitionInfo transitionInfo = new TransitionInfo(TransitionInfo.Direction.LeftToRight, 
                                            "MainMenu", "Game", 1);
            CustomSceneManager.DoTransition(transitionInfo);
        }
        else
        {
            TransitionInfo transitionInfo = new TransitionInfo(   TransitionInfo.Direction.LeftToRight,
                                                                  "MainMenu",
                                                                  "LevelMenu",
                                                                  CustomSceneManager.UnassignedLevelNo);
            CustomSceneManager.DoTransition(transitionInfo);
        }
    }
}
