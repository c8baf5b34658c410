/*
 * Toggles the saved soundOn flag when the attached Button is clicked and shows the active or
 * inactive sprite to match. The sprite is refreshed in Awake, after each click, and on every theme
 * change raised while the button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour
{

    public Image buttonImage;
    public Sprite activeSprite;
    public Sprite inactiveSprite;


    void Awake()
    {
        UpdateState();

        // The click listener is added once in Awake, not per enable, so it is never registered
        // twice.
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);
    }

    private void UpdateState()
    {
        if (DataManager.Data.soundOn)
        {
            buttonImage.sprite = activeSprite;
        }
        else
        {
            buttonImage.sprite = inactiveSprite;
        }
    }

    void OnButtonClicked()
    {
        DataManager.Data.soundOn = !DataManager.Data.soundOn;
        UpdateState();
    }

    private void OnEnable()
    {
        GameThemeManager.EventThemeChange += UpdateState;
    }

    private void OnDisable()
    {
        GameThemeManager.EventThemeChange -= UpdateState;

    }
}
