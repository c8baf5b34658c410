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
        T t = GetComponent<T>();
        UpdateTheme(t);
    }

    protected abstract void UpdateTheme(T t); 
}
