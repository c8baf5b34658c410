/*
 * Keeps one GameData record in memory and stores it as JSON under the PlayerPrefs key Data. The
 * first read of Data loads it, either from the stored JSON or as a fresh new-install record.
 * Loading also fills a missing language code from the system language and creates the Saver
 * singleton. Saver writes the record back when the app goes to the background or quits. GameData
 * holds progress, settings and purchases; its unlock methods never add duplicates or lower the
 * level, and UseHint never takes hints below zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pelnelin;

public static class DataManager
{
    public const string PrefsKey = "Data";

    private static GameData data;

    public static GameData Data
    {
        get
        {
            if (data == null)
            {
                // Any access to Data triggers Load, so a Save before anything else loads first
                // instead of writing null.
                Load();
            }
            return data;
        }
    }

    public static void Load()
    {
        if (PlayerPrefs.HasKey(PrefsKey))
        {
            data = JsonUtility.FromJson<GameData>(PlayerPrefs.GetString(PrefsKey));
        }
        else
        {
            data = new GameData();
            data.dataVersion = GameData.CurrentDataVersion;
            // Only a fresh record is flagged here; loaded data keeps whatever newInstall value was
            // saved.
            data.newInstall = true;
        }

        if (string.IsNullOrEmpty(data.languageCode))
        {
            data.languageCode = Localizer.GetLanguageCode(Application.systemLanguage);
        }
        // Saver is created after data is set, so its saves always have a record to write.
        Saver.TouchInstance();
    }

    public static void Save()
    {
        PlayerPrefs.SetString(PrefsKey, JsonUtility.ToJson(Data));
        PlayerPrefs.Save();
    }

    // Saves the data when the app goes to the background or quits (made by Load, kept across scenes).
    private class Saver : UnitySingleton<Saver>
    {
        private void OnApplicationPause(bool paused)
        {
            // Only the move to the background saves; returning to the foreground does nothing.
            if (paused)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }
    }
}

[Serializable]
public class GameData
{
    public const int CurrentDataVersion = 4;

    // Saves written before version 4 lack this field and read as 0.
    public int dataVersion = 0;
    public bool newInstall = true;
    public bool firstOpen = true;
    public bool policyAccepted = false;
    public string languageCode;

    public bool soundOn = true;
    public bool musicOn = true;
    public bool adsRemoved = false;

    // The current (highest unlocked) level; 1 = level 1.
    public int lastLevel = 1;
    // -1 = not computed yet (Preload computes it from the progress).
    public int numberOfDiamonds = -1;
    public int numberOfHints = 0;
    public bool hintTutorialShowed = false;
    public List<int> unlockedHints = new List<int>();

    public int themeId = 0;
    /// <summary>
    /// Theme 0, the starting themeId, is unlocked from the start.
    /// </summary>
    public List<int> unlockedThemes = new List<int> { 0 };

    public long eventSequenceNo = 0;

    // Next day of the 7-day cycle (0..6) and the DalDay of the last reward.
    public int dailyRewardCounter = 0;
    public int dailyRewardLastDay = -1;

    public bool UnlockLevel(int levelNo)
    {
        // Only raises the level: with lastLevel 5, UnlockLevel(3) returns false, and
        // UnlockLevel(6) sets 6 and returns true.
        if (levelNo > lastLevel)
        {
            lastLevel = levelNo;
            return true;
        }
        return false;
    }

    public void UnlockTheme(int id)
    {
        if (!unlockedThemes.Contains(id))
        {
            unlockedThemes.Add(id);
        }
    }

    public bool WasThemeUnlocked(int id)
    {
        return unlockedThemes.Contains(id);
    }

    public void UnlockHint(int levelNo)
    {
        if (!unlockedHints.Contains(levelNo))
        {
            unlockedHints.Add(levelNo);
        }
    }

    public bool WasHintUnlocked(int levelNo)
    {
        return unlockedHints.Contains(levelNo);
    }

    public void UseHint()
    {
        // Using a hint with none left does nothing, so the count never goes below zero here.
        if (numberOfHints > 0)
        {
            numberOfHints--;
        }
    }

    public void AddHint(int number)
    {
        numberOfHints += number;
    }
}
