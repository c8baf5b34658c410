/*
 * When a level completes, waits delay seconds, shows an instance of the message prefab, and
 * destroys it after duration seconds.
 */
using System.Collections;
using UnityEngine;
using Pelnelin;

public class LevelCompleteMessage : MonoBehaviour
{
    public GameObject messagePrefab;
    public float delay = 0.5f;
    public float duration = 1;

    private void OnEnable()
    {
        DalEvent<Level.EventComplete>.RegisterCoroutine(OnLevelComplete);
    }

    private void OnDisable()
    {
        DalEvent<Level.EventComplete>.UnregisterCoroutine(OnLevelComplete);
    }

    IEnumerator OnLevelComplete()
    {
        yield return new WaitForSeconds(delay);
        GameObject message = Instantiate(messagePrefab);
        yield return new WaitForSeconds(duration);
        Destroy(message);
    }
}
