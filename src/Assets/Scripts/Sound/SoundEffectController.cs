/*
 * A short-lived sound object. On Awake it adds to a shared counter and, if sound is on, plays its
 * clip at a pitch that rises with that counter. It then survives scene loads and destroys itself
 * after three seconds. The static helpers trigger this by cloning named prefabs from Resources at
 * a position, and ResetCounter restarts the pitch ramp.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffectController : MonoBehaviour
{

    /// <summary>
    /// Shared by all instances; each Awake adds that instance's increaseCounterBy until
    /// ResetCounter sets it back to zero.
    /// </summary>
    static public int counter = 0;

    public AudioClip clip;
    public int increaseCounterBy;


    public static void ResetCounter()
    {
        counter = 0;
    }

    void Awake()
    {
        counter += increaseCounterBy;

        if (DataManager.Data.soundOn)
        {
            // Pitch is 1 + min(1, counter × 0.05): a counter of 4 gives 1.2, and 20 or more caps
            // it at 2.
            GetComponent<AudioSource>().pitch = 1 + Mathf.Min(1f, counter * 0.05f);
            GetComponent<AudioSource>().PlayOneShot(clip);
        }

        // The object survives a scene change so the sound is not cut off; the timed Destroy still
        // removes it.
        DontDestroyOnLoad(gameObject);
        Destroy(gameObject, 3.0f);
    }

    /// <summary>
    /// Each helper loads its prefab by name on every call; the clone's Awake then plays the sound.
    /// </summary>
    public static void ExpStartSound(Vector2 pos)
    {
        GameObject prefab = Resources.Load("StartExpSound") as GameObject;
        var soundObject = GameObject.Instantiate(prefab);
        soundObject.transform.position = pos;
    }

    public static void ExpEndSound(Vector2 pos)
    {
        GameObject prefab = Resources.Load("EndExpSound") as GameObject;
        var soundObject = GameObject.Instantiate(prefab);
        soundObject.transform.position = pos;
    }

    public static void TouchSound(Vector2 pos)
    {
        GameObject prefab = Resources.Load("TouchSound") as GameObject;
        var expObject = GameObject.Instantiate(prefab);
        expObject.transform.position = pos;
    }

    public static void ExpMergeSound(Vector2 pos)
    {
        GameObject prefab = Resources.Load("MergeExpSound") as GameObject;
        var soundObject = GameObject.Instantiate(prefab);
        soundObject.transform.position = pos;
    }
}
