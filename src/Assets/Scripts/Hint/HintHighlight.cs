/*
 * Wiggles the hint container to draw the player to it. This happens when the Highlight event
 * fires, or on a repeated load of the same level. The counters are static, so they persist across
 * scene loads within a session.
 */
using Pelnelin;
using System.Collections;
using UnityEngine;

public class HintHighlight : MonoBehaviour
{
    public class Highlight : DalEvent<Highlight> { }
    public RectTransform hintContainer;
    static int counter = 0;
    static int lastLevel = 0;
    private void Start()
    {
        // The first load of a level resets the count. Retries then raise it to 1, 2 and 3, and the
        // third retry starts the highlight and resets the count.
        if (lastLevel == CustomSceneManager.CurrentLevel)
        {
            counter++;
            if (counter >= 3)
            {
                StartCoroutine(DoHighlight());
                counter = 0;
            }
        }
        else
        {
            lastLevel = CustomSceneManager.CurrentLevel;
            counter = 0;
        }
    }

    private void OnEnable()
    {
        DalEvent<Highlight>.RegisterCoroutine(DoHighlight);
    }

    private void OnDisable()
    {
        DalEvent<Highlight>.UnregisterCoroutine(DoHighlight);
    }

    IEnumerator DoHighlight()
    {
        // Rotation swings between -10 and 10 degrees with smoothed ends.
        var rotationInter = new DalInterpolation(-10, 10, DalEasing.SmoothStart3Stop3);
        yield return DalCoroutines.PlayAnimationLoopRepeat(0.2f, (nTime, counter) => 
        {
            float rot = rotationInter.InterpolatePingPong(nTime, counter);
            // The container may be gone before this component is.
            if(hintContainer != null)
                hintContainer.rotation = Quaternion.Euler(0, 0, rot);
            return this != null && enabled;
        });
        if (hintContainer != null)
            hintContainer.rotation = Quaternion.Euler(0, 0, 0);
    }
}
