/*
 * Builds one ThemeContainer card per theme in the list and hides the banner ad while this menu is
 * enabled, restoring it afterwards.
 */
using UnityEngine;

public class ThemeMenu : MonoBehaviour
{
    public GameThemeList themeList;
    public GameObject themeContainerPrefab;

    public RectTransform themeListContainer;

    private bool bannerWasVisible;

    void Start()
    {
        for(int i = 0; i < themeList.themes.Count; i++)
        {
            GameTheme theme = themeList.themes[i];
            GameObject go = GameObject.Instantiate(themeContainerPrefab, themeListContainer);
            ThemeContainer container = go.GetComponent<ThemeContainer>();
            container.Setup(theme);
        }
    }

    void OnEnable()
    {
        bannerWasVisible = AdsManager.Instance.IsBannerVisible();
        AdsManager.Instance.HideBanner();
    }

    void OnDisable()
    {
        // Shows the banner again only if it was visible when the menu was enabled and ads have not
        // been removed.
        if(bannerWasVisible && DataManager.Data.adsRemoved == false)
        {
            AdsManager.Instance.ShowBanner();
        }
    }
}
