/*
 * Drives one theme's card in the theme menu: Setup binds a GameTheme, recolors the card with that
 * theme's menu colors and wires the preview, use and buy buttons. Use and buy save the choice and
 * fire UseButtonClickEvent. Every enabled card answers that event with UpdateState, so all cards
 * refresh which buttons they show. Each card gets its own copy of the preview material, and its
 * _UVTimer advances only on the current theme's card.
 */
using Pelnelin;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ThemeContainer : MonoBehaviour
{
    public Image previewImage;

    public Button useButton;
    public Button buyButton;
    public Text price;

    public Button previewButton;

    public Image diamondImage;

    public Image[] buttonBackgrounds;
    public Text[] buttonTexts;

    private GameTheme theme;

    public TextMeshProUGUI themeNameText;

    public Image newImage;

    private float uvTimer = 0f;
    private bool currentTheme = false;

    public void Setup(GameTheme theme)
    {
        this.theme = theme;

        // The label shows PriceInDiamonds, while the free-unlock check below reads the price
        // field.
        this.price.text = theme.PriceInDiamonds + string.Empty;
        themeNameText.text = theme.themeName.ToUpper();
        themeNameText.color = theme.themeMenuTextColor;

        // A theme with price 0 is unlocked and saved during setup, so UpdateState shows Use
        // instead of Buy.
        if(theme.price == 0)
        {
            DataManager.Data.UnlockTheme(theme.id);
            DataManager.Save();
        }

        UpdateState();

        previewButton.onClick.AddListener(OnPreviewButtonClicked);
        useButton.onClick.AddListener(() =>
        {
            DataManager.Data.themeId = theme.id;
            DataManager.Save();
            UseButtonClickEvent.Fire();
            GameThemeManager.Theme = theme;
            AnalyticsWrapper.SendThemeUseButton("ThemeContainer", theme);
        });
        buyButton.onClick.AddListener(OnBuyButtonClicked);

        previewImage.sprite = theme.previewSprite;
    }

    private void Awake()
    {
        // Copying the material lets each card set _UVTimer without changing the material shared by
        // the other cards.
        previewImage.material = new Material(previewImage.material);
    }

    private void UpdateState()
    {
        diamondImage.color = theme.diamondColor;

        for(int i = 0; i < buttonBackgrounds.Length; i++)
        {
            buttonBackgrounds[i].color = theme.themeMenuButtonBackgroundColor;
        }

        for(int i = 0; i < buttonTexts.Length; i++)
        {
            buttonTexts[i].color = theme.themeMenuButtonTextColor;
        }

        useButton.image.color = theme.themeMenuButtonBorderColor;
        buyButton.image.color = theme.themeMenuButtonBorderColor;
        previewButton.image.color = theme.themeMenuButtonBorderColor;

        if(theme.newSprite != null)
        {
            newImage.gameObject.SetActive(true);
            newImage.sprite = theme.newSprite;
        }
        else
        {
            newImage.gameObject.SetActive(false);
        }

        // Unlocked themes show Use and locked ones show Buy. The current theme also hides Use and
        // Preview, leaving Buy visible only if that theme is still locked.
        bool wasUnlocked = DataManager.Data.WasThemeUnlocked(theme.id);
        useButton.gameObject.SetActive(wasUnlocked);
        buyButton.gameObject.SetActive(!wasUnlocked);

        currentTheme = theme.id == DataManager.Data.themeId;
        if (currentTheme)
        {
            useButton.gameObject.SetActive(false);
            previewButton.gameObject.SetActive(false);
        }
        else
        {
            previewButton.gameObject.SetActive(true);
        }
    }

    private void OnPreviewButtonClicked()
    {
        LoadingPopup.ShowLoadingPopup();
        AnalyticsWrapper.SendPreviewButton(theme.id);

        PreviewMenu.Setup(GameThemeManager.Theme, theme);
        PreviewButtonClickEvent.Fire();
        TransitionInfo ti = new TransitionInfo(TransitionInfo.Direction.LeftToRight, 
            CustomSceneManager.CurrentScene, "ThemePreviewMenu", 
            CustomSceneManager.CurrentLevel);
        CustomSceneManager.DoTransition(ti);
    }

    private void OnBuyButtonClicked()
    {
        // Example: with 100 diamonds and a price of 150, only the not-enough event fires. With
        // 200, the theme is applied, 50 remain, and the unlock is saved.
        if(DataManager.Data.numberOfDiamonds < theme.PriceInDiamonds)
        {
            DiamondMenuButton.NotEnoughDiamondsEvent.Fire();
        }
        else
        {
            GameThemeManager.Theme = theme;
            DataManager.Data.numberOfDiamonds -= theme.PriceInDiamonds;

            DataManager.Data.themeId = theme.id;
            DataManager.Data.UnlockTheme(theme.id);
            DataManager.Save();
            UseButtonClickEvent.Fire();
            AnalyticsWrapper.SendThemeBuyButton("ThemeContainer", theme);
        }
    }

    private void OnEnable()
    {
        UseButtonClickEvent.Register(UpdateState, 0);
    }

    private void OnDisable()
    {
        UseButtonClickEvent.Unregister(UpdateState);
    }

    private void Update()
    {
        if (currentTheme)
        {
            // Dividing by 15 makes one 0-to-1 cycle take about 15 seconds. Subtracting 1 instead
            // of resetting keeps the overshoot, so 1.02 becomes 0.02.
            uvTimer += Time.deltaTime / 15;
        }
        if(uvTimer > 1f)
        {
            uvTimer -= 1f;
        }
        previewImage.material.SetFloat("_UVTimer", uvTimer);
    }

    public class PreviewButtonClickEvent : DalEvent<PreviewButtonClickEvent> { }
    public class UseButtonClickEvent : DalEvent<UseButtonClickEvent> { }
}
