/*
 * Plays a click when a level is selected and keeps playing through the scene load that follows. On
 * the first selection it moves out of the scene, stops listening and plays the clip if sound is
 * on, then destroys itself after 2 seconds.
 */
using Pelnelin;
using UnityEngine;

public class LevelButtonSoundEffect : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip clickClip;

    private void OnEnable()
    {
        DalEvent<LevelButton.EventLevelSelect, int>.Register(OnLevelSelected);
    }

    private void OnDisable()
    {
        DalEvent<LevelButton.EventLevelSelect, int>.Unregister(OnLevelSelected);
    }

    private void OnLevelSelected(int lvlNo)
    {
        DontDestroyOnLoad(this.gameObject);
        // Unregistering keeps a later selection from playing the click again.
        DalEvent<LevelButton.EventLevelSelect, int>.Unregister(OnLevelSelected);

        if (DataManager.Data.soundOn)
        {
            audioSource.PlayOneShot(clickClip);
        }

        Destroy(this.gameObject, 2);
    }
}
