/*
 * Base for components that recolor a sibling component of type T: enabling subscribes to theme
 * changes and applies the current theme at once, and disabling unsubscribes.
 */
using UnityEngine;

public abstract class ThemeListener<T> : MonoBehaviour where T: Component {

    public GameTheme Theme { get { return GameThemeManager.Theme; } }

    void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;

        OnThemeChanged();
    }

    void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    void OnThemeChanged()
    {
        UpdateTheme(GetComponent<T>());
    }

    protected abstract void UpdateTheme(T t); 
}
