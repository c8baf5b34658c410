/*
 * Plays the UI click sound whenever the required Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIClickSoundPlayer : MonoBehaviour {

    void Awake()
	{
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);
	}

    void OnButtonClicked()
    {
        SoundManager.Instance.PlayUICLick();
    }
}
