/*
 * Serves localized strings from a comma-separated text asset: the header row lists language codes
 * after an id column, and each later row holds an id and then one text per language. GetText
 * builds the table on first use through Load, reads the sub-table for
 * DataManager.Data.languageCode and fills %s placeholders. GetLanguageCode maps a Unity
 * SystemLanguage to one of the code constants.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using Pelnelin;

[UnitySingleton(destroyOnLoad: false, type: UnitySingletonAttribute.Type.LoadedFromResources, path: "Localizer")]
public class Localizer : UnitySingleton<Localizer>
{
    public TextAsset textAsset;
    /// <summary>
    /// Keyed by header language code, then by text id; stays null until Load runs.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> lookUp;

    public const string Turkish = "tr";
    public const string English = "en";
    public const string Spanish = "es";
    public const string Portuguse = "pt";
    public const string French = "fr";
    public const string German = "de";
    public const string Chinese = "zh";
    public const string Korean = "ko";
    public const string Japanese = "ja";
    public const string Arabic = "ar";
    public const string Russian = "ru";

    /// <summary>
    /// Each %s is replaced left to right by the next parameter, e.g. "Level %s of %s" with "3","10"
    /// gives "Level 3 of 10"; an unknown id returns "[W]" plus the id.
    /// </summary>
    public static string GetText(string textId, params string[] parameters)
    {
        if (Instance.lookUp == null) Load();
        string text = string.Empty;
        // The language-code indexer throws if the saved code is not a header column.
        if (Instance.lookUp[DataManager.Data.languageCode].TryGetValue(textId, out text))
        {
            Regex re = new Regex(Regex.Escape("%s"));
            if(parameters != null)
            {
                for (int i = 0; i < parameters.Length; i++)
                {
                    // Doubling $ stops Regex.Replace from reading it as a substitution token; the
                    // count of 1 fills only the first remaining placeholder.
                    text = re.Replace(text, parameters[i].Replace("$", "$$"), 1);
                }
            }
            return text;
        }
        
        return "[W]" + textId;
    }

    /// <summary>
    /// Replaces the whole table on each call. A row wider than the header or a repeated id throws.
    /// </summary>
    public static void Load()
    {
        Debug.Log("Localizer is Loading");
        Instance.lookUp = new Dictionary<string, Dictionary<string, string>>();
        string[] lines = Instance.textAsset.text.Split('\n');
        string[] langCodes = lines[0].Split(',');
        for (int i = 1; i < langCodes.Length; i++)
        {
            // Trimming drops the trailing \r left on the last code by CRLF files.
            langCodes[i] = langCodes[i].Trim();
            Instance.lookUp.Add(langCodes[i], new Dictionary<string, string>());
        }
        for (int i = 1; i < lines.Length; i++)
        {
            string[] datas = lines[i].Split(',');
            string textId = datas[0].Trim();
            for(int j = 1; j < datas.Length; j++)
            {
                // Commas split columns, so * stands in for a comma and - for a line break.
                string text = datas[j].Trim().Replace('-', '\n').Replace('*', ',');
                Instance.lookUp[langCodes[j]].Add(textId, text);
            }
        }
    }

    /// <summary>
    /// All three Chinese variants share "zh"; any unlisted language falls back to English.
    /// </summary>
    public static string GetLanguageCode(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Turkish:
                return Turkish;
            case SystemLanguage.English:
                return English;
            case SystemLanguage.Spanish:
                return Spanish;
            case SystemLanguage.Portuguese:
                return Portuguse;
            case SystemLanguage.French:
                return French;
            case SystemLanguage.German:
                return German;
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return Chinese;
            case SystemLanguage.Korean:
                return Korean;
            case SystemLanguage.Japanese:
                return Japanese;
            case SystemLanguage.Arabic:
                return Arabic;
            case SystemLanguage.Russian:
                return Russian;
        }
        return English;
    }

}
