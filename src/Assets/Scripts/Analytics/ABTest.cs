using UnityEngine;

public static class ABTest
{
    private const string PrefsKey = "ABTest.Group";
    private const string NoGroup = "none";

    public static string Group { get; private set; } = NoGroup;

    // A new install gets group A or B at random; an existing user keeps the stored group ("none" if it has none).
    public static void SetupTest(bool newInstall)
    {
        if (newInstall && !PlayerPrefs.HasKey(PrefsKey))
        {
            PlayerPrefs.SetString(PrefsKey, Random.Range(0f, 1f) < 0.5f ? "A" : "B");
            PlayerPrefs.Save();
        }
        Group = PlayerPrefs.HasKey(PrefsKey) ? PlayerPrefs.GetString(PrefsKey) : NoGroup;
    }
}
