/*
 * Keeps a global pause count and decides, through a counter saved in PlayerPrefs, when an Inter is
 * due.
 */
using UnityEngine;

public static class GameState
{
    private const int LastAdFreeLevel = 5;
    private const string InterKey = "GameState.InterKey";

    /// <summary>
    /// Paused stays true while any increment of pauseCounter lacks its matching decrement.
    /// </summary>
    public static bool Paused { get { return pauseCounter != 0; } }
    public static int pauseCounter = 0;

    /// <summary>
    /// Every call past level 5, except on level 8, advances the saved count. The fourth such call
    /// returns true and resets the count to 0, so each call has a side effect and should be made
    /// once per chance.
    /// </summary>
    public static bool IsInterTime()
    {
        if (CustomSceneManager.CurrentLevel <= LastAdFreeLevel)
            return false;

        if (CustomSceneManager.CurrentLevel == 8)
            return false;

        int counter = PlayerPrefs.GetInt(InterKey, 0);
        ++counter;

        if (counter >= 4)
        {
            counter = 0;
            PlayerPrefs.SetInt(InterKey, counter);
            return true;
        }

        PlayerPrefs.SetInt(InterKey, counter);
        return false;
    }

    public static void ResetInterCounter()
    {
        PlayerPrefs.SetInt(InterKey, 0);
    }
}
