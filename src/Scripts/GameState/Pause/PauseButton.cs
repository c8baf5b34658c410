/*
 * Opens the pause menu by instantiating its prefab and reports the pause to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour
{
	public GameObject pauseMenuPrefab;

	void Awake()
	{
		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
	}

	void OnButtonClicked()
	{
		Instantiate(pauseMenuPrefab);
		AnalyticsWrapper.SendPause();
	}
}
