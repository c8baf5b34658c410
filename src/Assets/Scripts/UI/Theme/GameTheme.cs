/*
 * Bundles one theme's settings as a Unity asset: shop data (id, name, price, sprites), a particle
 * prefab and size values, colours grouped by screen, and a template material for the lines. The
 * six line colours are not read directly by the renderer. Setup turns each colour into its own
 * material, and the read-only properties then expose those materials. The properties stay null
 * until Setup has been called on this asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Theme", menuName = "Burn/GameTheme")]
public class GameTheme : ScriptableObject
{
    public int id;
    public string themeName;
    /// <summary>
    /// The shop cost. PriceInDiamonds returns this same value.
    /// </summary>
    public int price;
    public Sprite previewSprite;
    public Sprite newSprite;

    public GameObject particleControllerPrefab;
    public float lineWidth = 0.1f;
    public Vector2 fireIconContainerSize;

    [Header("Lines")]
    public Material lineMaterial;
    public Color normalLineColor;
    public Color secondaryLineColor;
    public Color nonFlammableLineColor;
    public Color generatorNormalLineColor;
    public Color generatorSecondaryLineColor;
    public Color generatorNonFlammableLineColor;

    [Header("General")]
    public Color backgroundColor;
    public Color buttonBorderColor;
    public Color buttonTextColor;
    public Color diamondColor;
    public Color hintColor;
    public Color hintCircleColor;
    public Color navigationIconColor;
    public Color removeAdsIconColor;
    public Color thumbsUpColor;
    public Color tutorialTextColor;

    [Header("Main menu")]
    public Color mainMenuLogoColor;
    public Color mainMenuTitleColor;
    public Color mainMenuButtonColor;
    public Color mainMenuCalenderColor;
    public Color mainMenuCalenderTextColor;
    public Color mainMenuDailyRewardTextColor;

    [Header("Level menu")]
    public Color levelMenuBorderColor;
    public Color levelMenuScrollBarHandleColor;
    public Color levelMenuChapterIconColor;
    public Color levelMenuChapterTitleColor;
    public Color levelMenuChapterProgressColor;
    public Color levelMenuLevelButtonColor;
    public Color levelMenuLevelButtonTextCurrent;
    public Color levelMenuLevelButtonTextCompleted;

    [Header("Game")]
    public Color gameMenuBorderColor;
    public Color fireIconColor;

    [Header("Theme menu")]
    public Color themeMenuTextColor;
    public Color themeMenuButtonBackgroundColor;
    public Color themeMenuButtonBorderColor;
    public Color themeMenuButtonTextColor;

    [Header("Sprites")]
    public Sprite levelMenuBorder;
    public Sprite fireIconSprite;
    public Sprite giftSprite;
    public Sprite thumbsUpSprite;

    public int PriceInDiamonds { get { return price; } }

    /// <summary>
    /// These six properties are null until Setup runs, and only Setup assigns them.
    /// </summary>
    public Material NormalLineMaterial { get; private set; }
    public Material SecondaryLineMaterial { get; private set; }
    public Material NonFlammableLineMaterial { get; private set; }
    public Material GeneratorNormalLineMaterial { get; private set; }
    public Material GeneratorSecondaryLineMaterial { get; private set; }
    public Material GeneratorNonFlammableMaterial { get; private set; }

    /// <summary>
    /// Call this before reading the line materials. Each call builds six new copies and replaces
    /// the earlier ones, which this class does not destroy.
    /// </summary>
    public void Setup()
    {
        NormalLineMaterial = CreateLineMaterial(normalLineColor);
        SecondaryLineMaterial = CreateLineMaterial(secondaryLineColor);
        NonFlammableLineMaterial = CreateLineMaterial(nonFlammableLineColor);
        GeneratorNormalLineMaterial = CreateLineMaterial(generatorNormalLineColor);
        GeneratorSecondaryLineMaterial = CreateLineMaterial(generatorSecondaryLineColor);
        GeneratorNonFlammableMaterial = CreateLineMaterial(generatorNonFlammableLineColor);
    }

    /// <summary>
    /// Each material is a copy of lineMaterial, so lineMaterial must be assigned. Tinting the copy
    /// through _Color leaves the template and the other five materials unchanged.
    /// </summary>
    private Material CreateLineMaterial(Color color)
    {
        var material = new Material(lineMaterial);
        material.SetColor("_Color", color);
        return material;
    }
}
