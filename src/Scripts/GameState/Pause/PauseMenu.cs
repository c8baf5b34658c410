/*
 * Handles the pause popup's buttons: back to the level menu, the support page, restoring purchases
 * and the theme menu. Closing and the slide animation are handled by the Popup component on the
 * same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class PauseMenu : MonoBehaviour
{
	const string SupportLink = "https://support.example/hc/en-us/requests/new";

	public Button levelMenuButton;
	public Button supportButton;
	public Button restorePurchases;
	public Button themesButton;

	public GameObject themeMenuPrefab;

	void Awake()
	{
		levelMenuButton.onClick.AddListener(OnLevelMenuButtonClicked);
		supportButton.onClick.AddListener(OnSupportButtonClicked);
		restorePurchases.onClick.AddListener(OnRestorePurchasesClicked);
		themesButton.onClick.AddListener(OnThemesButtonClicked);
	}

	void OnLevelMenuButtonClicked()
	{
		AnalyticsWrapper.SendPauseMenuLevelButton();
		// Removes only this component, so its Update no longer runs while the popup slides out.
		// The scene change runs in the fade-out callback, after the popup has been destroyed.
		Destroy(this);
		GetComponent<Popup>().Remove(() =>
		{
			CustomSceneManager.Instance.ShowLevelNoTransition(LevelTransition.Type.ToLevelMenu, CustomSceneManager.CurrentLevel);

			var transitionInfo = new TransitionInfo(TransitionInfo.Direction.RightToLeft, CustomSceneManager.CurrentScene, "LevelMenu");
			CustomSceneManager.DoTransition(transitionInfo);
		});
	}

	void OnRestorePurchasesClicked()
	{
		IAPManager.Instance.RestorePurchases();
	}

	void Update()
	{
		// Escape is ignored while a scene transition is running.
		if (Input.GetKeyDown(KeyCode.Escape) && !CustomSceneManager.TransitionFlag)
		{
			GetComponent<Popup>().Remove();
		}
	}

	void OnSupportButtonClicked()
	{
		AnalyticsWrapper.SendSupportButtonClicked();
		Application.OpenURL(SupportLink);
	}

	void OnThemesButtonClicked()
	{
		AnalyticsWrapper.SendThemeMenu("PauseMenu");
		// The theme menu opens on top, and the pause menu stays open underneath it.
		Instantiate(themeMenuPrefab);
	}

}
