/*
 * Lists the game's levels as a Unity asset. GetLevelInfo stamps a level number onto an entry, and
 * the entry's LevelData property parses its JSON into a new LevelData that carries the same
 * number.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelList", menuName = "Burn/LevelList")]
public class LevelList : ScriptableObject
{
    [Serializable]
    public class LevelInfo
    {
        public TextAsset levelData;
        public GameObject[] extraPrefabs;

        [NonSerialized]
        public int levelNo;

        public LevelData LevelData
        {
            get
            {
                var data = JsonUtility.FromJson<LevelData>(levelData.text);
                data.levelNo = levelNo;
                return data;
            }
        }
    }

    public LevelInfo[] levels;

    public int NumberOfLevels { get { return levels.Length; } }

    public LevelInfo GetLevelInfo(int levelNo)
    {
        // Numbers start at 1, so level 1 is index 0; 0 or anything above NumberOfLevels throws out
        // of range.
        var info = levels[levelNo - 1];
        info.levelNo = levelNo;
        return info;
    }
}
