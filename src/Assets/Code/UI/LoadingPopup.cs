/*
 * Keeps at most one loading overlay alive, loaded from the LoadingPopup resource and tracked
 * statically until HideLoadingPopup destroys it. It tints its background with the theme colour at
 * half alpha and spins its circle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingPopup : MonoBehaviour
{
    public RectTransform loadingCircle;
    public Image backgroundImage;
    static GameObject loadingPopup = null;

    public static void ShowLoadingPopup()
    {
        if (loadingPopup == null)
            loadingPopup = Instantiate(Resources.Load("LoadingPopup") as GameObject);
    }

    public static void HideLoadingPopup()
    {
        if (loadingPopup != null)
        {
            Destroy(loadingPopup);
            loadingPopup = null;
        }
    }

    private void Awake()
    {
        Color tc = GameThemeManager.Theme.backgroundColor;
        tc.a = 0.5f;
        backgroundImage.color = tc;
    }

    private IEnumerator Start()
    {
        float rot = 0.0f;
        while (this != null && this.enabled)
        {
            loadingCircle.rotation = Quaternion.Euler(new Vector3(0, 0, rot));
            // Turns clockwise at 50 degrees per second of scaled time.
            rot -= Time.deltaTime * 50.0f;
            yield return null;
        }
    }
}
