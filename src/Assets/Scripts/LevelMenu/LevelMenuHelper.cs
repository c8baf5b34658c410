/*
 * Finds a level button's object by its level-number name, treating a negative level as level 1.
 */
using UnityEngine;

public static class LevelMenuHelper
{
    public static GameObject FindLevel(int level)
    {
        if (level < 0)
            level = 1;

        return GameObject.Find(level + "");
    }
}
