/*
 * Animates a burn effect on a set of UI graphics by giving them one shared material and sweeping
 * its _Threshold: Burn runs it down toward 0, while RevertBurn runs it up toward 1 and then
 * removes the material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBurner : MonoBehaviour
{
    public Material material;
    public Graphic[] graphics;

    private const string ThresholdPar = "_Threshold";

    public IEnumerator Burn(float duration)
    {

        for (int i = 0; i < graphics.Length; i++)
            graphics[i].material = material;

        material.SetFloat(ThresholdPar, 1.2f);

        float timer = duration;

        // The loop stops early if this component is destroyed, and a zero duration skips it
        // entirely. Example: with duration 2, the threshold is 0.75 after 0.5 seconds.
        while (this != null && timer > 0)
        {
            timer -= Time.deltaTime;
            material.SetFloat(ThresholdPar, timer / duration);
            yield return null;
        }
    }

    public IEnumerator RevertBurn(float duration)
    {

        for (int i = 0; i < graphics.Length; i++)
            graphics[i].material = material;

        material.SetFloat(ThresholdPar, 0);

        float timer = duration;

        while (this != null && timer > 0)
        {
            timer -= Time.deltaTime;
            material.SetFloat(ThresholdPar, 1 - (timer / duration));
            yield return null;
        }

        for (int i = 0; i < graphics.Length; i++)
            graphics[i].material = null;
    }
}
