/*
 * Stores an ordered array of chapters, each covering an inclusive range of level numbers, and maps
 * a level number to the first chapter whose last level is at or above it. Every lookup goes
 * through GetChapterWithChapterIdx, which stamps the array position into the chapter's
 * non-serialized index before returning it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChapterList", menuName = "Burn/ChapterList")]
public class ChapterList : ScriptableObject
{
    [System.Serializable]
    public class Chapter
    {
        public Sprite chapterIcon;
        public string chapterName;
        public int firstLevel;
        public int lastLevel;

        [System.NonSerialized]
        public int chapterIdx;

        public int NumberOfLevels { get { return lastLevel - firstLevel + 1; } }

        public int GetNumberOfCompletedLevels(int lastCompletedLevelNo)
        {
            // Example: for levels 11 to 20 with 14 as the last completed level, this is min(3, 10)
            // = 3. Any value below 11 clamps to 0.
            return Mathf.Max(0, Mathf.Min(lastCompletedLevelNo - firstLevel, NumberOfLevels));
        }

        public bool IsChapterComplete(int lastCompletedLevelNo)
        {
            if (lastCompletedLevelNo >= lastLevel)
                return true;

            return false;
        }
    }

    public Chapter[] chapters;

    private int GetChapterIndex(int levelNo)
    {
        for (int i = 0; i < chapters.Length; i++)
        {
            if (levelNo <= chapters[i].lastLevel)
            {
                return i;
            }
        }

        // Level numbers past the final chapter's range fall into the last chapter.
        return chapters.Length - 1;
    }

    public Chapter GetChapterWithLevelNo(int levelNo)
    {
        int chapterIdx = GetChapterIndex(levelNo);
        return GetChapterWithChapterIdx(chapterIdx);
    }

    public Chapter GetChapterWithChapterIdx(int chapterIdx)
    {
        chapters[chapterIdx].chapterIdx = chapterIdx;
        return chapters[chapterIdx];
    }

    public int NumberOfChapters { get { return chapters.Length; } }
}
