/*
 * Shows the current level number once on Awake, and the chapter icon for that level when an icon
 * image is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNoUI : MonoBehaviour
{
    public Text levelText;
    public Image levelIcon;
    public ChapterList chapterList;

    void Awake()
    {
        int levelNo = CustomSceneManager.CurrentLevel;
        levelText.text = "" + levelNo;

        if (levelIcon != null)
            levelIcon.sprite = chapterList.GetChapterWithLevelNo(levelNo).chapterIcon;
    }
}
