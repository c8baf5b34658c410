/*
 * Plays the explosion clip once, with a pitch that rises 0.1 per sound played since the last
 * reset, up to 2; the object survives scene loads and destroys itself after 2 seconds.
 */
using UnityEngine;

public class ExplotionSoundEffect : MonoBehaviour
{
    public AudioClip explotionClip, reversedExplotionClip;

    public bool reverse = false;

    private static int explotionCounter = 0;

    public static void ResetExplotionCounter()
    {
        explotionCounter = 0;
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        var source = GetComponent<AudioSource>();
        // A counter of 3 gives pitch 1.3, and a counter of 10 or more gives 2.
        source.pitch = Mathf.Min(1f + explotionCounter * 0.1f, 2f);
        if (DataManager.Data.soundOn && reverse == false)
        {
            explotionCounter += 1;
            source.PlayOneShot(explotionClip);
        }

        Destroy(gameObject, 2f);
    }
}
