/*
 * A singleton that plays effect clips through one AudioSource only while the saved soundOn flag is
 * set. Each frame it starts or stops a second, background source to follow the musicOn flag.
 * Muting the background is separate from musicOn: a muted source keeps playing silently, and
 * Update does not change that.
 */
using Pelnelin;
using DG.Tweening;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "SoundManager")]
public class SoundManager : UnitySingleton<SoundManager> {

    public AudioSource backgroundAudioSource;
    public AudioSource effectsAudioSource;

    public AudioClip transitionOut;
    public AudioClip transitionIn;
    public AudioClip success;
    public AudioClip gameStart;
    public AudioClip uiClick;

    public AudioClip burnShort;

    public void PlayTransitionIn()
    {
        if (DataManager.Data.soundOn)
        {
            effectsAudioSource.PlayOneShot(transitionIn);
        }
    }

    public void PlaySuccess()
    {
        if (DataManager.Data.soundOn)
        {

            // The success clip is played at 0.2 volume scale.
            effectsAudioSource.PlayOneShot(success, 0.2f);
        }
    }

    /// <summary>
    /// Plays the burn clip at pitch p, then puts the previous pitch back so later effects on this
    /// source use it.
    /// </summary>
    public void PlayBurnShort(float p)
    {
        if (DataManager.Data.soundOn)
        {
            var lastPitch = effectsAudioSource.pitch;

            effectsAudioSource.pitch = p;
            effectsAudioSource.PlayOneShot(burnShort);

            effectsAudioSource.pitch = lastPitch;
        }
    }

    public void PlayGameStart()
    {
        if (DataManager.Data.soundOn)
        {
            effectsAudioSource.PlayOneShot(gameStart);
        }
    }

    public void PlayTransitionOut()
    {
        if (DataManager.Data.soundOn)
        {
            effectsAudioSource.PlayOneShot(transitionOut);
        }
    }

    public void PlayUICLick()
    {
        if (DataManager.Data.soundOn)
        {
            effectsAudioSource.PlayOneShot(uiClick);
        }
    }
    protected override void OnAwake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Polling each frame makes a change to musicOn take effect within one frame without any
        // callback. After Stop, the second check cannot restart playback, because musicOn is still
        // false.
        if (backgroundAudioSource.isPlaying && !DataManager.Data.musicOn)
        {
            backgroundAudioSource.Stop();
        }

        if (!backgroundAudioSource.isPlaying && DataManager.Data.musicOn)
        {
            backgroundAudioSource.Play();
        }
    }

    /// <summary>
    /// Muting leaves playback running, so audio resumes from its current position on unmute.
    /// </summary>
    public void MuteBackground()
    {
        backgroundAudioSource.mute = true;
    }

    public void UnmuteBackground()
    {
        backgroundAudioSource.mute = false;
    }
}
