/*
 * Toggle button that flips the stored music flag and switches its image between two sprites to
 * match. The sprite is also re-applied whenever the theme changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour
{
	public Sprite activeSprite;
	public Sprite inactiveSprite;

	public Image buttonImage;

	void Awake()
	{
		UpdateState();
		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
	}

	void UpdateState()
	{
		if (DataManager.Data.musicOn)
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
		// No save call is made here; only the in-memory flag changes.
		DataManager.Data.musicOn = !DataManager.Data.musicOn;
		UpdateState();
	}

	void OnEnable()
	{
		GameThemeManager.EventThemeChange += UpdateState;
	}

	void OnDisable()
	{
		GameThemeManager.EventThemeChange -= UpdateState;
	}

}
