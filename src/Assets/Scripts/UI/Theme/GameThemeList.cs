/*
 * Finds a theme by its id field, not by its list position. An unknown id gives the first theme,
 * and an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GameThemeList", menuName = "Burn/GameThemeList")]
public class GameThemeList : ScriptableObject
{
    public List<GameTheme> themes;

    public GameTheme GetTheme(int id)
    {
        for (int i = 0; i < themes.Count; i++)
        {
            if (themes[i].id == id)
            {
                return themes[i];
            }
        }
        return themes[0];
    }
}
