/*
 * A singleton that holds the current GameTheme. Reading Theme runs the theme's Setup once for each
 * assigned theme. Assigning Theme clears that flag and raises EventThemeChange so listeners can
 * repaint. On awake, the theme whose id is saved in the data is loaded from themeList.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "GameThemeManager")]
public class GameThemeManager : UnitySingleton<GameThemeManager>
{
    public static event System.Action EventThemeChange;

    public GameThemeList themeList;

    [SerializeField]
    private GameTheme theme;
    private bool themeSetupCalled = false;

    public static GameTheme Theme
    {
        get
        {
            // Setup is deferred until the first read after an assignment, so a theme that is
            // assigned but never read is never set up.
            if (!Instance.themeSetupCalled)
            {
                Instance.themeSetupCalled = true;
                Instance.theme.Setup();
            }
            return Instance.theme;
        }
        set
        {
            Instance.themeSetupCalled = false;
            Instance.theme = value;
            // Raising an event that has no subscribers would throw a NullReferenceException, hence
            // the null check.
            if (EventThemeChange != null)
            {
                EventThemeChange();
            }
        }
    }

    protected override void OnAwake()
    {
        // Assigning through the property also raises EventThemeChange at startup.
        Theme = themeList.GetTheme(DataManager.Data.themeId);
    }
}
