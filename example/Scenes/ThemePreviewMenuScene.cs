/*
 * Builds the theme preview scene: a PreviewMenu with buy, use and back buttons, a price label on
 * the buy button, and three shapes that burn and come back. The buy and use buttons share the same
 * position at (0, -700).
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Theme preview: a few shapes burning in the previewed theme, buy / use / back.
    static void BuildThemePreviewMenu()
    {
        Common();
        Canvas canvas = Canvas("PreviewCanvas");
        Transform c = canvas.transform;
        PreviewMenu menu = canvas.gameObject.AddComponent<PreviewMenu>();
        menu.buyButton = Button("PreviewBuyButton", c, 0f, -700f, "BUY", 500f, 140f);
        // The price box sits in the right part of the 500-pixel buy button, and the diamond icon
        // sits 80 pixels further right inside it.
        RectTransform price = Ui("PriceContainer", menu.buyButton.transform, 170f, 0f, 120f, 100f);
        menu.themePriceText = Txt("ThemePrice", price, "");
        Img("PriceDiamond", price, 80f, 0f, 50f, 50f, "Diamond");
        menu.useButton = Button("PreviewUseButton", c, 0f, -700f, "USE", 500f, 140f);
        menu.backButton = Button("PreviewBackButton", c, -440f, 860f, null, 120f, 120f);
        menu.backButton.GetComponent<Image>().sprite = Art("BackArrow");
        DiamondButton(c);

        // burnPos is a world point: (-1.8, 2) minus the object position (-1.2, 2) is local (-0.6,
        // 0), the middle of the square's left edge.
        PreviewShape("PreviewShape1", new Vector2(-1.2f, 2f), new Vector2(-1.8f, 2f),
                     new Vector2(-0.6f, -0.6f), new Vector2(-0.6f, 0.6f), new Vector2(0.6f, 0.6f), new Vector2(0.6f, -0.6f));
        PreviewShape("PreviewShape2", new Vector2(1.2f, 2f), new Vector2(1.2f, 1.4f),
                     new Vector2(-0.7f, -0.6f), new Vector2(0f, 0.7f), new Vector2(0.7f, -0.6f));
        // (0.45, -0.75) minus (0, -1.2) is local (0.45, 0.45), halfway along the edge from (0,
        // 0.9) to (0.9, 0).
        PreviewShape("PreviewShape3", new Vector2(0f, -1.2f), new Vector2(0.45f, -0.75f),
                     new Vector2(0f, 0.9f), new Vector2(0.9f, 0f), new Vector2(0f, -0.9f), new Vector2(-0.9f, 0f));
    }

    // A shape that starts burning at burnPos (a world point on its outline) and comes back after it is gone.
    static void PreviewShape(string name, Vector2 pos, Vector2 burnPos, params Vector2[] corners)
    {
        PreviewShape preview = Outline(name, ShapeGroup.Id.Default, pos, corners).gameObject.AddComponent<PreviewShape>();
        preview.burn = true;
        preview.burnPos = burnPos;
    }
}
