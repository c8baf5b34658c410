/*
 * Theme preview scene. Setup stores the current and previewed themes statically before the scene
 * loads, and Awake applies the preview theme and shows either Buy or Use. GoBack keeps the
 * previewed theme only if Use was pressed and otherwise restores the previous one. It then returns
 * to the scene the preview was opened from.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewMenu : MonoBehaviour
{
	static GameTheme currentTheme;
	static GameTheme previewTheme;

	public Button buyButton;
	public Button useButton;
	public Button backButton;

	public Text themePriceText;

	bool use = false;

	public static void Setup(GameTheme currentTheme, GameTheme previewTheme)
	{
		PreviewMenu.currentTheme = currentTheme;
		PreviewMenu.previewTheme = previewTheme;
	}

	void Awake()
	{
		GameThemeManager.Theme = previewTheme;

		AdsManager.Instance.HideBanner();

		Instantiate(previewTheme.particleControllerPrefab);

		UpdateState(DataManager.Data.WasThemeUnlocked(previewTheme.id));

		buyButton.onClick.AddListener(() =>
		{
			// Buying needs at least the price in diamonds; for example, a price of 50 with 40
			// diamonds fires the not-enough event instead. On success the diamonds are deducted
			// and the theme is unlocked, then Use applies it and saves everything.
			if (previewTheme.PriceInDiamonds <= DataManager.Data.numberOfDiamonds)
			{
				AnalyticsWrapper.SendThemeBuyButton("PreviewMenu", previewTheme);
				DataManager.Data.numberOfDiamonds -= previewTheme.PriceInDiamonds;
				DataManager.Data.UnlockTheme(previewTheme.id);
				buyButton.enabled = false;

				UpdateState(true);
				Use();
			}
			else
			{
				DiamondMenuButton.NotEnoughDiamondsEvent.Fire();
			}
		});
		useButton.onClick.AddListener(Use);
		backButton.onClick.AddListener(GoBack);

		// Concatenating with an empty string converts the price to text.
		themePriceText.text = "" + previewTheme.PriceInDiamonds;
	}

	void Use()
	{
		use = true;
		useButton.gameObject.SetActive(false);
		DataManager.Data.themeId = previewTheme.id;
		DataManager.Save();
		AnalyticsWrapper.SendThemeUseButton("PreviewMenu", previewTheme);
	}

	void Update()
	{
		// Escape acts the same as the back button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GoBack();
		}
	}

	void GoBack()
	{
		if (use)
		{
			GameThemeManager.Theme = previewTheme;
		}
		else
		{
			GameThemeManager.Theme = currentTheme;
		}

		// Only MainMenu, Game and LevelMenu are handled, and returning to Game passes the level
		// number back. Coming from any other scene leaves the player here.
		switch (CustomSceneManager.LastTransitionInfo.fromSceneName)
		{
			case "MainMenu":
				var transitionInfo = new TransitionInfo(TransitionInfo.Direction.RightToLeft, "ThemePreviewMenu", "MainMenu");
				CustomSceneManager.DoTransition(transitionInfo);
				break;
			case "Game":
				transitionInfo = new TransitionInfo(TransitionInfo.Direction.RightToLeft, "ThemePreviewMenu", "Game", CustomSceneManager.LastTransitionInfo.levelNo);
				CustomSceneManager.DoTransition(transitionInfo);
				break;
			case "LevelMenu":
				transitionInfo = new TransitionInfo(TransitionInfo.Direction.RightToLeft, "ThemePreviewMenu", "LevelMenu");
				CustomSceneManager.DoTransition(transitionInfo);
				break;
		}
	}

	void UpdateState(bool unlocked)
	{
		useButton.gameObject.SetActive(unlocked);
		buyButton.gameObject.SetActive(!unlocked);
	}

}
