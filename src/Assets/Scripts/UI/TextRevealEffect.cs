/*
 * Coroutines that show or hide a TextMeshProUGUI text one character at a time by changing
 * maxVisibleCharacters. They wait in real time, so they still run while Time.timeScale is zero.
 * Both read textInfo, so the text must already be laid out.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextRevealEffect : MonoBehaviour 
{
    public IEnumerator Reveal (float duration)
    {
        TextMeshProUGUI textMesh = GetComponent<TextMeshProUGUI>();
        // With duration 2 and 10 characters, each step waits 0.2 s; spaces are shown without a
        // wait, so text with spaces finishes sooner.
        float interval = duration / textMesh.textInfo.characterCount;

        for (int i=1; i <= textMesh.textInfo.characterCount; ++i)
        {
            textMesh.maxVisibleCharacters = i;
            if (textMesh.textInfo.characterInfo[i - 1].character != ' ')
            {
                yield return new WaitForSecondsRealtime(interval);
            }
        }
    }

    public IEnumerator Hide(float duration)
    {
        TextMeshProUGUI textMesh = GetComponent<TextMeshProUGUI>();
        float interval = duration / textMesh.textInfo.characterCount;

        // Counts down to 0 so the last step hides every character; Max(i-1, 0) keeps the index at
        // 0 when i reaches 0.
        for (int i = textMesh.textInfo.characterCount; i >= 0; --i)
        {
            textMesh.maxVisibleCharacters = i;
            if (textMesh.textInfo.characterInfo[Mathf.Max(i-1, 0)].character != ' ')
            {
                yield return new WaitForSecondsRealtime(interval);
            }
        }
    }
}
