/*
 * Places a finger marker over each Hint in the scene and keeps it there every frame, showing a
 * finger's canvas only while its hint is active. HasTutorial is set on enable and cleared on
 * disable.
 */
using Pelnelin;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{

    public GameObject[] fingers;
    public Canvas[] fingerCanvases;

    public static bool HasTutorial { get; private set; }

    IEnumerator Start()
    {
        // Waits one frame so that Hint objects present at scene start can be found.
        yield return null;
        Hint[] hints = FindObjectsOfType<Hint>();

        // Fingers beyond the hint count are hidden, and fingers and fingerCanvases need at least
        // as many entries as there are hints, or the loop below goes out of range.
        for (int i = hints.Length; i < fingers.Length; i++)
            fingers[i].SetActive(false);

        Hint.EventShow.Fire();

        yield return DalCoroutines.PlayUpdateLoop(this, () =>
        {
            for (int i = 0; i < hints.Length; i++)
            {
                fingers[i].transform.position = hints[i].transform.position;
                fingerCanvases[i].enabled = hints[i].Active;
            }
            return true;
        });
    }

    /// <summary>
    /// Shows finger fIdx and hides the rest. With animate, the shown finger scales from 0 to 1 over
    /// 0.3 seconds, and visible ones shrink and deactivate only when their tween completes.
    /// </summary>
    void ShowFinger(int fIdx, bool animate)
    {
        for (int i = 0; i < fingers.Length; i++)
        {
            GameObject finger = fingers[i];

            if (i == fIdx)
            {
                finger.SetActive(true);
                if (animate)
                {
                    finger.transform.localScale = Vector3.zero;
                    finger.transform.DOScale(1, 0.3f);
                }
                else
                {
                    finger.transform.localScale = Vector3.one;
                }
            }
            else if (finger.activeSelf)
            {
                if (animate)
                    finger.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() => finger.SetActive(false));
                else
                    finger.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        HasTutorial = true;
    }

    private void OnDisable()
    {
        HasTutorial = false;
    }
}
